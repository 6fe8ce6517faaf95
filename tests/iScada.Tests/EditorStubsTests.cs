using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using iScadaBasic;
using iScadaEdit;
using VisualGraph;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using static iScada.Tests.RuntimeTests;

namespace iScada.Tests
{
    /// <summary>
    /// The editor's device grids, its action pane and its screen/device switching, through the editor's
    /// own code on the SourceGrid, PropertyGridEx and DockPanel-theme stand-ins.
    /// </summary>
    public class EditorStubsTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "iScadaEditorStubs")).FullName;

        static List<DeviceManage> Read(string file)
        {
            using (var r = new StreamReader(file))
                return (List<DeviceManage>)new XmlSerializer(typeof(List<DeviceManage>)).Deserialize(r);
        }

        static virtualForm Device(string name)
        {
            var form = new virtualForm { Text = name };
            form.DeviceList.Add(new DeviceManage { DeviceName = name });
            if (name.Contains("VirtualDev")) form.loadvirtualme();
            else if (name.Contains("ModbusRtuDev")) form.loadOPCme();
            else if (name.Contains("ModbusTcpDev")) form.loadUSERme();
            else form.loadEventme();
            return form;
        }

        static void AddRow(virtualForm form)
        {
            if (form.Text.Contains("VirtualDev")) form.addvirrow(null);
            else if (form.Text.Contains("ModbusRtuDev")) form.addOPCrow(null);
            else if (form.Text.Contains("ModbusTcpDev")) form.addUSERrow(null);
            else form.addEventrow(null);
        }

        static string Summary(Variable v)
        {
            return string.Join("|", v.Name, v.Minvalue, v.Maxvalue, v.Step, v.MTime, v.Varway, v.Addr, v.sType, v.Valuetype, v.mbUse);
        }

        [Theory]
        [InlineData("VirtualDev1", "VirtualDev1_Var1|1|500|1|1000|循环变化|||Empty|False")]
        [InlineData("ModbusRtuDev1", "ModbusRtuDev1_Var1|0|0|0|1000|1||01Coil Status|Int32|True")]
        [InlineData("ModbusTcpDev1", "ModbusTcpDev1_Var1|0|0|0|1000|1||01Coil Status|Int32|True")]
        [InlineData("事件设备", "事件设备_Var1|0|0|0|1000||||Empty|False")]
        public void DeviceGridRowIsSavedAndLoadsBackUnchanged(string name, string expected)
        {
            string first = Path.Combine(Dir, name + ".dev"), second = Path.Combine(Dir, name + "2.dev");
            var form = Device(name);
            AddRow(form);
            form.SaveVar(first);
            Assert.Equal(expected, Summary(Read(first)[0].AllVarList.Single()));

            var again = Device(name);
            again.LoadVar(first);
            Assert.Equal(2, again.virGrid.RowsCount);
            again.SaveVar(second);
            Assert.Equal(File.ReadAllText(first), File.ReadAllText(second));
        }

        [Fact]
        public void DeletingTheSelectedRowDropsItFromTheSavedDevice()
        {
            var form = Device("VirtualDev1");
            AddRow(form);
            AddRow(form);
            form.virGrid.Selection.FocusRow(1);
            form.deletevirrow(null);
            form.SaveVar(Path.Combine(Dir, "deleted.dev"));
            Assert.Equal("VirtualDev1_Var2", Read(Path.Combine(Dir, "deleted.dev"))[0].AllVarList.Single().Name);
            Assert.Equal(new[] { 1 }, form.virGrid.Selection.GetSelectionRegion().GetRowsIndex());
        }

        static System.Collections.IList DeviceForms()
        {
            return (System.Collections.IList)typeof(iScadaEdit.mainForm).GetField("DeviceFormList", Any).GetValue(null);
        }

        static iScadaEdit.mainForm Editor()
        {
            DeviceForms().Clear();
            var f = new iScadaEdit.mainForm();
            f.Show();
            Pump(200);
            return f;
        }

        static void Close(iScadaEdit.mainForm f)
        {
            DeviceForms().Clear();
            f.Dispose();
        }

        /// <summary>A mouse press into the control, as the message loop hands it to the theme first.</summary>
        static void ClickInto(iScadaEdit.mainForm f, Control c)
        {
            var m = Message.Create(c.Handle, 0x201, IntPtr.Zero, IntPtr.Zero);
            ((IMessageFilter)Field<DockPanel>(f, "dockPanel1").Theme).PreFilterMessage(ref m);
        }

        static IEnumerable<Control> All(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(All(k)));
        }

        [Fact]
        public void ActionItemButtonStoresThePickedVariableOnTheShape()
        {
            var f = Editor();
            try
            {
                Call(f, "newFormEdit", "Form1");
                var screen = Field<iScadaEdit.FormEdit>(f, "frmedit");
                var line = new DrawLine();
                screen.drawArea.Document.DrawObjectList.Add(line);
                screen.drawArea.Document.SelectedDrawObjectList.Add(line);
                Call(f, "frmedit_MouseClick", screen.drawArea, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                var action = Field<iScadaEdit.Action>(f, "m_actionWindow");
                action.Activate();
                Pump(100);
                GridItem root = action.propertyGrid.SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                action.propertyGrid.SelectedGridItem = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).First(i => i.Label == "边缘宽");
                Pump(100);

                var timer = new Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    foreach (VarForm d in Application.OpenForms.OfType<VarForm>().ToList())
                    {
                        d.VarExpress = "VirtualDev1_Var1";
                        d.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                try { All(action.propertyGrid).OfType<Button>().Single(b => b.Visible).PerformClick(); }
                finally { timer.Dispose(); }
                Assert.Equal("VirtualDev1_Var1", line.edgeWidthName);
            }
            finally { Close(f); }
        }

        [Fact]
        public void ClickingIntoAWindowMakesItTheActiveScreenOrDeviceOfTheRowMenu()
        {
            var f = Editor();
            try
            {
                Call(f, "newFormEdit", "Form1");
                var form1 = Field<iScadaEdit.FormEdit>(f, "frmedit");
                Call(f, "newFormEdit", "Form2");
                var form2 = Field<iScadaEdit.FormEdit>(f, "frmedit");
                ClickInto(f, form1.drawArea);
                Assert.Same(form1, Field<iScadaEdit.FormEdit>(f, "frmedit"));
                Assert.True(form1.IsActivated && !form2.IsActivated);
                ClickInto(f, form2.drawArea);
                Assert.Same(form2, Field<iScadaEdit.FormEdit>(f, "frmedit"));
                Assert.True(form2.IsActivated && !form1.IsActivated);

                // Two device windows: the row menu adds to the one clicked last.
                typeof(iScadaEdit.mainForm).GetField("myProjectPath", Any).SetValue(f, Dir);
                SaveDev(Dir, "VirtualDev1");
                SaveDev(Dir, "ModbusTcpDev1");
                f.OpenDevForm("VirtualDev1");
                var virtualDev = Field<virtualForm>(f, "DevForm");
                f.OpenDevForm("ModbusTcpDev1");
                var tcpDev = Field<virtualForm>(f, "DevForm");
                ClickInto(f, virtualDev.virGrid);
                Call(f, "ToolStripMenuItemAdd_Click", null, EventArgs.Empty);
                ClickInto(f, tcpDev.virGrid);
                Call(f, "ToolStripMenuItemAdd_Click", null, EventArgs.Empty);
                Call(f, "ToolStripMenuItemAdd_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { 2, 3 }, new[] { virtualDev.virGrid.RowsCount, tcpDev.virGrid.RowsCount });
            }
            finally { Close(f); }
        }
    }
}
