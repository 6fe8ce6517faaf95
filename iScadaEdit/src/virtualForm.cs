/*
 * Edits the variable list of one device in a grid inside a dockable tool window, with XML files
 * holding the device list. One of the load…me methods must run first: it sets the column count and
 * puts the header in row 0, which every later row-append and SaveVar's loop from row 1 assume.
 * LoadVar reads a List<DeviceManage> from XML, picks a column layout by a marker in the window
 * title, and appends one row per variable of the device whose DeviceName equals that title. The
 * add…row methods and deletevirrow change rows in place, and SaveVar rebuilds that device's
 * AllVarList from the rows before writing the whole list back.
 */
using System;
using System.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Models;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Controllers;

using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

using DevAge.Windows.Forms;
using Point = SourceGrid.Position;
using Cell = SourceGrid.Cells.Cell;
using CheckBox = SourceGrid.Cells.CheckBox;
using ComboBox = SourceGrid.Cells.Editors.ComboBox;
using iScadaBasic;

namespace iScadaEdit
{
    public partial class virtualForm : ToolWindow
    {
        /// <summary>
        /// Holds every device read by LoadVar or set from outside, not just the one shown; SaveVar
        /// writes all of them back to the file, so devices of other windows survive a save only if
        /// they are in this list.
        /// </summary>
        private List<DeviceManage> devicelist;
        // XML配置文件
        public List<DeviceManage> DeviceList
        {
            get
            {
                return devicelist;
            }
            set
            {
                devicelist = value;
            }
        }
        /// <summary>
        /// Exposes the designer's grid so callers can reach the rows and the selection directly.
        /// </summary>
        public Grid virGrid
        {
            get
            {
                return grid1;
            }
        }
        /// <summary>
        /// The list starts empty, so SaveVar before any load finds no matching device and writes an
        /// empty list.
        /// </summary>
        public virtualForm()
        {
            InitializeComponent();

            DeviceList = new List<DeviceManage>();
        }

        /// <summary>
        /// Sets up seven columns with one fixed header row. The header titles are the same as in
        /// loadOPCme, and this layout matches the rows LoadVar builds for the Modbus branches.
        /// </summary>
        public void loadUSERme()
        {
            this.grid1.ColumnsCount = 7;
            this.grid1.FixedRows = 1;
            this.grid1.Rows.Insert(0);

            this.grid1[0, 0] = new SourceGrid.Cells.ColumnHeader("变量名称");
            this.grid1[0, 1] = new SourceGrid.Cells.ColumnHeader("设备地址");
            this.grid1[0, 2] = new SourceGrid.Cells.ColumnHeader("变量地址");
            this.grid1[0, 3] = new SourceGrid.Cells.ColumnHeader("变量类型");
            this.grid1[0, 4] = new SourceGrid.Cells.ColumnHeader("数据类型");
            this.grid1[0, 5] = new SourceGrid.Cells.ColumnHeader("只读属性");
            this.grid1[0, 6] = new SourceGrid.Cells.ColumnHeader("变量描述");

            this.grid1.AutoSizeCells();
        }

        /// <summary>
        /// Same seven-column header as loadUSERme; the row layout for it comes from addOPCrow.
        /// </summary>
        public void loadOPCme()
        {
            this.grid1.ColumnsCount = 7;
            this.grid1.FixedRows = 1;
            this.grid1.Rows.Insert(0);

            this.grid1[0, 0] = new SourceGrid.Cells.ColumnHeader("变量名称");
            this.grid1[0, 1] = new SourceGrid.Cells.ColumnHeader("设备地址");
            this.grid1[0, 2] = new SourceGrid.Cells.ColumnHeader("变量地址");
            this.grid1[0, 3] = new SourceGrid.Cells.ColumnHeader("变量类型");
            this.grid1[0, 4] = new SourceGrid.Cells.ColumnHeader("数据类型");
            this.grid1[0, 5] = new SourceGrid.Cells.ColumnHeader("只读属性");
            this.grid1[0, 6] = new SourceGrid.Cells.ColumnHeader("变量描述");

            this.grid1.AutoSizeCells();
        }
        /// <summary>
        /// Five-column header layout that matches the rows LoadVar and SaveVar handle in the
        /// event-device branch and that addEventrow appends.
        /// </summary>
        public void loadEventme()
        {
            // A grid of five columns is what SaveVar's event branch expects, since it reads
            // cntx[4] as the last field.
            this.grid1.ColumnsCount = 5;
            this.grid1.FixedRows = 1;
            this.grid1.Rows.Insert(0);
            this.grid1[0, 0] = new SourceGrid.Cells.ColumnHeader("事件名称");
            this.grid1[0, 1] = new SourceGrid.Cells.ColumnHeader("事件条件");
            this.grid1[0, 2] = new SourceGrid.Cells.ColumnHeader("触发时内容");
            this.grid1[0, 3] = new SourceGrid.Cells.ColumnHeader("结束时内容");
            this.grid1[0, 4] = new SourceGrid.Cells.ColumnHeader("事件描述");

            this.grid1.AutoSizeCells();
        }


        /// <summary>
        /// Header for the simulated-variable layout: start value, end value, step, interval and
        /// change mode, matching addvirrow and the VirtualDev branches.
        /// </summary>
        public void loadvirtualme()
        {
            this.grid1.ColumnsCount = 7;
            this.grid1.FixedRows = 1;
            this.grid1.Rows.Insert(0);

            this.grid1[0, 0] = new SourceGrid.Cells.ColumnHeader("变量名称");
            this.grid1[0, 1] = new SourceGrid.Cells.ColumnHeader("变量初值");
            this.grid1[0, 2] = new SourceGrid.Cells.ColumnHeader("变量终值");
            this.grid1[0, 3] = new SourceGrid.Cells.ColumnHeader("变化系数");
            this.grid1[0, 4] = new SourceGrid.Cells.ColumnHeader("时间间隔");
            this.grid1[0, 5] = new SourceGrid.Cells.ColumnHeader("变化方式");
            this.grid1[0, 6] = new SourceGrid.Cells.ColumnHeader("变量描述");

            this.grid1.AutoSizeCells();
        }
        /// <summary>
        /// Scratch value shared by LoadVar and the add…row methods; each of them sets it from
        /// RowsCount right before use, so nothing depends on its value between calls.
        /// </summary>
        int column = 0;
        /// <summary>
        /// Replaces DeviceList with the file's content and appends rows for the device named like
        /// this window. It appends after any existing rows without clearing them, so calling it
        /// twice shows each variable twice.
        /// </summary>
        public void LoadVar(string pathname)
        {
            try
            {
                // FileMode.Open makes a missing file throw; the catch below reports it and leaves
                // DeviceList as it was.
                using (FileStream fs = new FileStream(pathname, FileMode.Open))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(List<DeviceManage>));
                    // The deserialized list replaces the reference rather than merging, so devices
                    // held before the load are dropped.
                    DeviceList = (List<DeviceManage>)ser.Deserialize(fs);
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                // After the message the method goes on with whatever DeviceList holds, so a failed
                // load still builds rows from the earlier list.
                MessageBox.Show("Exception:" + ex.ToString(), "Load error:");
            }
            // The title picks the layout by substring and then picks the device by exact equality.
            // For example, a title "ModbusRtuDev1" takes the Modbus RTU branch and shows the
            // variables of the device named exactly "ModbusRtuDev1". The branches are tested in
            // order, so a title containing both "VirtualDev" and another marker takes the first
            // branch.
            if (this.Text.Contains("VirtualDev"))
            {
                // If several devices share this name, the rows of all of them are appended one
                // after another.
                foreach (var item in DeviceList)
                {
                    if (item.DeviceName == this.Text)
                    {
                        // These are the change modes offered in column 5. addvirrow uses the same
                        // list and takes its first entry as the default.
                        string[] contactmethod = { "循环变化", "正向一周", "BOOL变化", "X^2变化", "SIN变化", "随机变化" };
                        foreach (var sub in item.AllVarList)
                        {
                            // Appending at RowsCount puts the row after the header and any rows
                            // already present. With a header and two rows, RowsCount is 3 and the
                            // new row goes at index 3.
                            column = grid1.RowsCount;
                            int index = column;
                            grid1.Rows.Insert(index);

                            grid1[index, 0] = new Cell(sub.Name, typeof(string));
                            // Columns 1 to 4 use typed cells (Single, Single, Single, uint), which
                            // SaveVar later converts back from their display text.
                            grid1[index, 1] = new Cell(sub.Minvalue, typeof(Single));
                            grid1[index, 2] = new Cell(sub.Maxvalue, typeof(Single));
                            grid1[index, 3] = new Cell(sub.Step, typeof(Single));
                            grid1[index, 4] = new Cell(sub.MTime, typeof(uint));
                            ComboBox combowayvar = new ComboBox(typeof(string), contactmethod, false);
                            combowayvar.Control.MaxLength = 10;
                            // The stored Varway is shown as the current choice even if it is not
                            // one of the six listed modes.
                            grid1[index, 5] = new Cell(sub.Varway, combowayvar);
                            grid1[index, 6] = new Cell(sub.Description, typeof(string));
                        }
                    }
                }
            }
            else if (this.Text.Contains("ModbusRtuDev"))
            {
                // Register kinds and data types carry a two-digit prefix. SaveVar reads only the
                // first two characters of the type cell to recover the TypeCode.
                string[] comvarwaysct = { "01Coil Status", "02InputStatus", "03HoldingRegister", "04InputRegister" };
                string[] comvartypesct = { "01Int", "02ShortInt", "03Float", "04Double" };
                // Builds the address choices "1" to "247" (j = i + 1), shown as a drop-down in
                // column 1.
                string[] stadd = new string[247];
                for (int i = 0; i < 247; i++)
                {
                    int j = i + 1;
                    stadd[i] = j.ToString();
                }
                foreach (var item in DeviceList)
                {
                    if (item.DeviceName == this.Text)
                    {
                        foreach (var sub in item.AllVarList)
                        {
                            column = grid1.RowsCount;
                            int index = column;
                            grid1.Rows.Insert(index);

                            grid1[index, 0] = new Cell(sub.Name, typeof(string));
                            ComboBox combostaddr = new ComboBox(typeof(string), stadd, false);
                            combostaddr.Control.MaxLength = 10;
                            // Column 1 is filled from Varway, and SaveVar reads column 1 back into
                            // Varway.
                            grid1[index, 1] = new Cell(sub.Varway, combostaddr);
                            grid1[index, 2] = new Cell(sub.Addr, typeof(string));
                            ComboBox combovarway = new ComboBox(typeof(string), comvarwaysct, false);
                            combovarway.Control.MaxLength = 20;
                            grid1[index, 3] = new Cell(sub.sType, combovarway);
                            ComboBox combovartype = new ComboBox(typeof(string), comvartypesct, false);
                            combovarway.Control.MaxLength = 20;
                            string tvartype = "";
                            // Maps the stored TypeCode to the prefixed label, e.g. TypeCode.Single
                            // becomes "03Float". Any type outside these four leaves the cell
                            // empty.
                            if (sub.Valuetype == TypeCode.Int32)
                            {
                                tvartype = "01Int";
                            }
                            else if (sub.Valuetype == TypeCode.Int16)
                            {
                                tvartype = "02ShortInt";
                            }
                            else if (sub.Valuetype == TypeCode.Single)
                            {
                                tvartype = "03Float";
                            }
                            else if (sub.Valuetype == TypeCode.Double)
                            {
                                tvartype = "04Double";
                            }
                            grid1[index, 4] = new Cell(tvartype, combovartype);
                            // Column 5 is a check box bound to mbUse. SaveVar reads it back with
                            // Convert.ToBoolean on its display text.
                            grid1[index, 5] = new CheckBox(null, sub.mbUse);
                            grid1[index, 6] = new Cell(sub.Description, typeof(string));

                        }
                    }
                }
            }
            else if (this.Text.Contains("ModbusTcpDev"))
            {
                // Same layout and mapping as the Modbus RTU branch; only the title marker differs.
                string[] comvarwaysct = { "01Coil Status", "02InputStatus", "03HoldingRegister", "04InputRegister" };
                string[] comvartypesct = { "01Int", "02ShortInt", "03Float", "04Double" };
                string[] stadd = new string[247];
                for (int i = 0; i < 247; i++)
                {
                    int j = i + 1;
                    stadd[i] = j.ToString();
                }
                foreach (var item in DeviceList)
                {
                    if (item.DeviceName == this.Text)
                    {
                        foreach (var sub in item.AllVarList)
                        {
                            column = grid1.RowsCount;
                            int index = column;
                            grid1.Rows.Insert(index);

                            grid1[index, 0] = new Cell(sub.Name, typeof(string));
                            ComboBox combostaddr = new ComboBox(typeof(string), stadd, false);
                            combostaddr.Control.MaxLength = 10;
                            grid1[index, 1] = new Cell(sub.Varway, combostaddr);
                            grid1[index, 2] = new Cell(sub.Addr, typeof(string));
                            ComboBox combovarway = new ComboBox(typeof(string), comvarwaysct, false);
                            combovarway.Control.MaxLength = 20;
                            grid1[index, 3] = new Cell(sub.sType, combovarway);
                            ComboBox combovartype = new ComboBox(typeof(string), comvartypesct, false);
                            combovarway.Control.MaxLength = 20;
                            string tvartype = "";
                            if (sub.Valuetype == TypeCode.Int32)
                            {
                                tvartype = "01Int";
                            }
                            else if (sub.Valuetype == TypeCode.Int16)
                            {
                                tvartype = "02ShortInt";
                            }
                            else if (sub.Valuetype == TypeCode.Single)
                            {
                                tvartype = "03Float";
                            }
                            else if (sub.Valuetype == TypeCode.Double)
                            {
                                tvartype = "04Double";
                            }
                            grid1[index, 4] = new Cell(tvartype, combovartype);
                            grid1[index, 5] = new CheckBox(null, sub.mbUse);
                            grid1[index, 6] = new Cell(sub.Description, typeof(string));

                        }
                    }
                }
            }
            else if (this.Text.Contains("事件设备"))
            {
                // Event devices use plain text cells for all five columns, with no drop-downs or
                // typed values.
                foreach (var item in DeviceList)
                {
                    if (item.DeviceName == this.Text)
                    {
                        foreach (var sub in item.AllVarList)
                        {
                            column = grid1.RowsCount;
                            int index = column;
                            grid1.Rows.Insert(index);

                            grid1[index, 0] = new Cell(sub.Name, typeof(string));
                            grid1[index, 2] = new Cell(sub.Addr, typeof(string));
                            grid1[index, 1] = new Cell(sub.Varway, typeof(string));
                            grid1[index, 3] = new Cell(sub.sType, typeof(string));
                            grid1[index, 4] = new Cell(sub.Description, typeof(string));
                        }
                    }
                }
            }

            // Resizes the cells after all rows are in, whichever branch ran, including when none
            // matched.
            grid1.AutoSizeCells();
        }

        /// <summary>
        /// Rebuilds the AllVarList of each device whose DeviceName equals the title from grid rows
        /// 1 onward, then serializes the whole DeviceList to pathname. The conversions happen
        /// outside the try, so a cell text that cannot be parsed throws out of this method before
        /// the file is written.
        /// </summary>
        public void SaveVar(string pathname)
        {
            if (this.Text.Contains("VirtualDev"))
            {
                foreach (var item in DeviceList)
                {
                    if (item.DeviceName == this.Text)
                    {
                        // Clearing first makes the grid the only source: variables whose rows were
                        // deleted are gone after the save.
                        item.AllVarList.Clear();
                        // Starts at 1 to skip the fixed header row that the load…me methods put at
                        // index 0.
                        for (int row_index = 1; row_index < grid1.Rows.Count; row_index++)
                        {
                            // A CellContext per column gives access to DisplayText, the text the
                            // grid shows for the cell, which is what every field below is parsed
                            // from.
                            CellContext[] cntx = new CellContext[grid1.Columns.Count];
                            for (int cols_index = 0; cols_index < grid1.Columns.Count; cols_index++)
                            {
                                SourceGrid.Cells.ICellVirtual cell = grid1.GetCell(row_index, cols_index);
                                Point pos = new Point(row_index, cols_index); ;
                                cntx[cols_index] = new CellContext(grid1, pos, cell);
                            }

                            Variable tvar = new Variable();
                            tvar.Device = this.Text;
                            tvar.Name = cntx[0].DisplayText;
                            // Convert.ToSingle parses the shown text using the current culture, so
                            // a value like "1.5" must match the culture's decimal separator or it
                            // throws.
                            tvar.Minvalue = Convert.ToSingle(cntx[1].DisplayText);
                            tvar.Maxvalue = Convert.ToSingle(cntx[2].DisplayText);
                            tvar.Step = Convert.ToSingle(cntx[3].DisplayText);
                            // Convert.ToUInt32 rejects negative or fractional text, so the
                            // interval column must hold a whole number of zero or more.
                            tvar.MTime = Convert.ToUInt32(cntx[4].DisplayText);
                            tvar.Varway = cntx[5].DisplayText;
                            tvar.Description = cntx[6].DisplayText;
                            item.AllVarList.Add(tvar);
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            else if (this.Text.Contains("ModbusRtuDev"))
            {
                foreach (var item in DeviceList)
                {
                    if (item.DeviceName == this.Text)
                    {
                        item.AllVarList.Clear();
                        for (int row_index = 1; row_index < grid1.Rows.Count; row_index++)
                        {
                            CellContext[] cntx = new CellContext[grid1.Columns.Count];
                            for (int cols_index = 0; cols_index < grid1.Columns.Count; cols_index++)
                            {
                                SourceGrid.Cells.ICellVirtual cell = grid1.GetCell(row_index, cols_index);
                                Point pos = new Point(row_index, cols_index); ;
                                cntx[cols_index] = new CellContext(grid1, pos, cell);
                            }

                            Variable tvar = new Variable();
                            tvar.Device = this.Text;
                            tvar.Name = cntx[0].DisplayText;
                            tvar.Varway = cntx[1].DisplayText;
                            tvar.Addr = cntx[2].DisplayText;
                            tvar.sType = cntx[3].DisplayText;
                            // Only the first two characters decide the type, e.g. "04Double" gives
                            // "04" and TypeCode.Double. Text shorter than two characters makes
                            // Substring throw.
                            string stype = cntx[4].DisplayText;
                            stype = stype.Substring(0, 2);
                            // A prefix other than 01 to 04 sets no Valuetype, so the new Variable
                            // keeps its own default.
                            if (stype.Equals("01"))
                            {
                                tvar.Valuetype = System.TypeCode.Int32;
                            }
                            else if (stype.Equals("02"))
                            {
                                tvar.Valuetype = System.TypeCode.Int16;
                            }
                            else if (stype.Equals("03"))
                            {
                                tvar.Valuetype = System.TypeCode.Single;
                            }
                            else if (stype.Equals("04"))
                            {
                                tvar.Valuetype = System.TypeCode.Double;
                            }
                            // Convert.ToBoolean accepts only "True" or "False" text (any case);
                            // any other display text throws.
                            tvar.mbUse = Convert.ToBoolean(cntx[5].DisplayText);
                            tvar.Description = cntx[6].DisplayText;
                            item.AllVarList.Add(tvar);
                        }
                    }
                }
            }
            else if (this.Text.Contains("ModbusTcpDev"))
            {
                // Same rebuild as the Modbus RTU branch, for titles containing the TCP marker.
                foreach (var item in DeviceList)
                {
                    if (item.DeviceName == this.Text)
                    {
                        item.AllVarList.Clear();
                        for (int row_index = 1; row_index < grid1.Rows.Count; row_index++)
                        {
                            CellContext[] cntx = new CellContext[grid1.Columns.Count];
                            for (int cols_index = 0; cols_index < grid1.Columns.Count; cols_index++)
                            {
                                SourceGrid.Cells.ICellVirtual cell = grid1.GetCell(row_index, cols_index);
                                Point pos = new Point(row_index, cols_index); ;
                                cntx[cols_index] = new CellContext(grid1, pos, cell);
                            }

                            Variable tvar = new Variable();
                            tvar.Device = this.Text;
                            tvar.Name = cntx[0].DisplayText;
                            tvar.Varway = cntx[1].DisplayText;
                            tvar.Addr = cntx[2].DisplayText;
                            tvar.sType = cntx[3].DisplayText;
                            string stype = cntx[4].DisplayText;
                            stype = stype.Substring(0, 2);
                            if (stype.Equals("01"))
                            {
                                tvar.Valuetype = System.TypeCode.Int32;
                            }
                            else if (stype.Equals("02"))
                            {
                                tvar.Valuetype = System.TypeCode.Int16;
                            }
                            else if (stype.Equals("03"))
                            {
                                tvar.Valuetype = System.TypeCode.Single;
                            }
                            else if (stype.Equals("04"))
                            {
                                tvar.Valuetype = System.TypeCode.Double;
                            }
                            tvar.mbUse = Convert.ToBoolean(cntx[5].DisplayText);
                            tvar.Description = cntx[6].DisplayText;
                            item.AllVarList.Add(tvar);
                        }
                    }
                }
            }
            else if (this.Text.Contains("事件设备"))
            {
                foreach (var item in DeviceList)
                {
                    if (item.DeviceName == this.Text)
                    {
                        // Event rows keep only text fields. There is no type or flag to convert,
                        // so this branch cannot throw on parsing.
                        item.AllVarList.Clear();
                        for (int row_index = 1; row_index < grid1.Rows.Count; row_index++)
                        {
                            CellContext[] cntx = new CellContext[grid1.Columns.Count];
                            for (int cols_index = 0; cols_index < grid1.Columns.Count; cols_index++)
                            {
                                SourceGrid.Cells.ICellVirtual cell = grid1.GetCell(row_index, cols_index);
                                Point pos = new Point(row_index, cols_index); ;
                                cntx[cols_index] = new CellContext(grid1, pos, cell);
                            }

                            Variable tvar = new Variable();
                            tvar.Device = this.Text;
                            tvar.Name = cntx[0].DisplayText;
                            tvar.Addr = cntx[2].DisplayText;
                            tvar.Varway = cntx[1].DisplayText;
                            tvar.sType = cntx[3].DisplayText;
                            // Column 4 is the description in the five-column event layout.
                            tvar.Description = cntx[4].DisplayText;
                            item.AllVarList.Add(tvar);
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
            }

            // Only the write is guarded: an unwritable path shows a message, but the in-memory
            // lists have already been rebuilt above.
            try
            {
                //创建XmlSerializer对象
                XmlSerializer serializer = new XmlSerializer(typeof(List<DeviceManage>));
                //创建一个StreamWriter写入流
                using (StreamWriter writer = new StreamWriter(pathname))
                {
                    //序列化对象到文件
                    serializer.Serialize(writer, DeviceList);
                    //关闭写入流
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception:" + ex.ToString(), "Save error:");
            }
        }

        /// <summary>
        /// Appends a row whose first cell invites picking a variable by double-click, with a
        /// storage-mode drop-down in column 1 and empty text in columns 2 and 3. Other columns are
        /// left unset.
        /// </summary>
        public void addDatarow(mainForm frm)
        {
            string[] contact = { "定时存储", "条件存储", "变化存储" };
            column = grid1.RowsCount;
            int addrow = column;

            grid1.Rows.Insert(addrow);
            string str = "双击选择变量名";
            // The row number is appended to the prompt text, so a row inserted at index 3 gets the
            // prompt followed by "3".
            grid1[addrow, 0] = new Cell(str + addrow.ToString(), typeof(string));
            ComboBox comboact = new ComboBox(typeof(string), contact, false);
            comboact.Control.MaxLength = 10;
            // The first storage mode in the list is the default choice.
            grid1[addrow, 1] = new Cell(contact[0], comboact);
            grid1[addrow, 2] = new Cell("", typeof(string));
            grid1[addrow, 3] = new Cell("", typeof(string));
            grid1.AutoSizeCells();
        }

        /// <summary>
        /// Appends an event row named from the title plus "_Var" and the row index, with the other
        /// four columns empty, matching the five-column header from loadEventme.
        /// </summary>
        public void addEventrow(mainForm frm)
        {
            column = grid1.RowsCount;
            int addrow = column;
            grid1.Rows.Insert(addrow);
            String str = this.Text + "_Var";
            // Names come from the row index at insert time, so after a deletion a new row can get
            // the same name as an existing one.
            grid1[addrow, 0] = new Cell(str + addrow.ToString(), typeof(string));
            grid1[addrow, 1] = new Cell("", typeof(string));
            grid1[addrow, 2] = new Cell("", typeof(string));
            grid1[addrow, 3] = new Cell("", typeof(string));
            grid1[addrow, 4] = new Cell("", typeof(string));
            grid1.AutoSizeCells();
        }

        /// <summary>
        /// Same as addEventrow, except column 1 starts with the row index as text instead of empty.
        /// </summary>
        public void addAlarmrow(mainForm frm)
        {
            column = grid1.RowsCount;
            int addrow = column;
            grid1.Rows.Insert(addrow);
            String str = this.Text + "_Var";
            grid1[addrow, 0] = new Cell(str + addrow.ToString(), typeof(string));
            grid1[addrow, 1] = new Cell(addrow.ToString(), typeof(string));
            grid1[addrow, 2] = new Cell("", typeof(string));
            grid1[addrow, 3] = new Cell("", typeof(string));
            grid1[addrow, 4] = new Cell("", typeof(string));
            grid1.AutoSizeCells();
        }

        /// <summary>
        /// Appends a Modbus-style row whose defaults round-trip through SaveVar: address "1", first
        /// register kind, "01Int" as the type (Int32), and the flag checked.
        /// </summary>
        public void addUSERrow(mainForm frm)
        {
            string[] comvarwaysct = { "01Coil Status", "02InputStatus", "03HoldingRegister", "04InputRegister" };
            string[] comvartypesct = { "01Int", "02ShortInt", "03Float", "04Double" };
            string[] stadd = new string[247];
            for (int i = 0; i < 247; i++)
            {
                int j = i + 1;
                stadd[i] = j.ToString();
            }
            column = grid1.RowsCount;
            int addrow = column;

            grid1.Rows.Insert(addrow);
            String str = this.Text + "_Var";
            grid1[addrow, 0] = new Cell(str + addrow.ToString(), typeof(string));
            ComboBox combostaddr = new ComboBox(typeof(string), stadd, false);
            combostaddr.Control.MaxLength = 10;
            grid1[addrow, 1] = new Cell(stadd[0], combostaddr);
            grid1[addrow, 2] = new Cell("", typeof(string));
            ComboBox combovarway = new ComboBox(typeof(string), comvarwaysct, false);
            combovarway.Control.MaxLength = 20;
            grid1[addrow, 3] = new Cell(comvarwaysct[0], combovarway);
            ComboBox combovartype = new ComboBox(typeof(string), comvartypesct, false);
            combovartype.Control.MaxLength = 10;
            grid1[addrow, 4] = new Cell(comvartypesct[0], combovartype);
            // A new row starts with the check box set, so mbUse is saved as true unless the user
            // clears it.
            grid1[addrow, 5] = new CheckBox(null, true);
            grid1[addrow, 6] = new Cell("", typeof(string));
            grid1.AutoSizeCells();
        }
        /// <summary>
        /// Builds the same row as addUSERrow, with the same choices and defaults.
        /// </summary>
        public void addOPCrow(mainForm frm)
        {
            string[] comvarwaysct = { "01Coil Status", "02InputStatus", "03HoldingRegister", "04InputRegister" };
            string[] comvartypesct = { "01Int", "02ShortInt", "03Float", "04Double" };
            string[] stadd = new string[247];
            for (int i = 0; i < 247; i++)
            {
                int j = i + 1;
                stadd[i] = j.ToString();
            }
            column = grid1.RowsCount;
            int addrow = column;

            grid1.Rows.Insert(addrow);
            String str = this.Text + "_Var";
            grid1[addrow, 0] = new Cell(str + addrow.ToString(), typeof(string));
            ComboBox combostaddr = new ComboBox(typeof(string), stadd, false);
            combostaddr.Control.MaxLength = 10;
            grid1[addrow, 1] = new Cell(stadd[0], combostaddr);
            grid1[addrow, 2] = new Cell("", typeof(string));
            ComboBox combovarway = new ComboBox(typeof(string), comvarwaysct, false);
            combovarway.Control.MaxLength = 20;
            grid1[addrow, 3] = new Cell(comvarwaysct[0], combovarway);
            ComboBox combovartype = new ComboBox(typeof(string), comvartypesct, false);
            combovartype.Control.MaxLength = 10;
            grid1[addrow, 4] = new Cell(comvartypesct[0], combovartype);
            grid1[addrow, 5] = new CheckBox(null, true);
            grid1[addrow, 6] = new Cell("", typeof(string));
            grid1.AutoSizeCells();
        }

        /// <summary>
        /// Appends a simulated-variable row with defaults that SaveVar can parse: range 1 to 500,
        /// step 1, interval 1000 and the first change mode.
        /// </summary>
        public void addvirrow(mainForm frm)
        {
            string[] contactmethod = { "循环变化", "正向一周", "BOOL变化", "X^2变化", "SIN变化", "随机变化" };
            column = grid1.RowsCount;
            int addrow = column;
            grid1.Rows.Insert(addrow);
            String str = this.Text + "_Var";
            grid1[addrow, 0] = new Cell(str + addrow.ToString(), typeof(string));
            // The values are given as doubles while the cell type is Single; SaveVar converts the
            // shown text, so only the text form matters there.
            grid1[addrow, 1] = new Cell(1.0, typeof(Single));
            grid1[addrow, 2] = new Cell(500.0, typeof(Single));
            grid1[addrow, 3] = new Cell(1.0, typeof(Single));
            grid1[addrow, 4] = new Cell(1000, typeof(uint));
            ComboBox comboact = new ComboBox(typeof(string), contactmethod, false);
            comboact.Control.MaxLength = 10;
            grid1[addrow, 5] = new Cell(contactmethod[0], comboact);
            grid1[addrow, 6] = new Cell("", typeof(string));
            grid1.AutoSizeCells();
        }

        /// <summary>
        /// Removes every row in the current selection and then moves focus to the first data row if
        /// one is left. It returns true in every case.
        /// </summary>
        public bool deletevirrow(mainForm frm)
        {
            // The selection can cover the header row too, since row indices are taken as given.
            int[] rowsIndex = grid1.Selection.GetSelectionRegion().GetRowsIndex();

            // RowInfo objects are collected before any removal because each removal shifts the
            // indices of the rows below it. r.Index is then read fresh for each row as it is
            // removed.
            RowInfo[] rows = new RowInfo[rowsIndex.Length];
            for (int i = 0; i < rows.Length; i++)
                rows[i] = grid1.Rows[rowsIndex[i]];

            foreach (RowInfo r in rows)
                grid1.Rows.Remove(r.Index);
            // RowsCount above 1 means at least one data row remains below the header, so row 1
            // exists to take focus.
            if (grid1.RowsCount > 1)
                grid1.Selection.FocusRow(1);
            return true;
        }
    }
}
