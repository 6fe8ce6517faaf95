using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using PropertyGridEx;
using VisualGraph;
using iScadaBasic;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using static iScada.Tests.RuntimeTests;

namespace iScada.Tests
{
    /// <summary>
    /// The editor through mainForm's own handlers; its modal dialogs are answered from a timer. Its device grids,
    /// action pane and window switching run on the SourceGrid, PropertyGridEx and DockPanel-theme stand-ins.
    /// </summary>
    public class EditorTests
    {
        /// <summary>
        /// Flags for the private static DeviceFormList, which outlives any one mainForm.
        /// </summary>
        const System.Reflection.BindingFlags Static = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
        /// <summary>
        /// Created once when the type is first used and shared by every test here. Files of the
        /// same name are overwritten between runs.
        /// </summary>
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "iScadaEditorStubs")).FullName;
        /// <summary>
        /// The (sender, e) pair for click handlers called through reflection.
        /// </summary>
        static readonly object[] Click = { null, EventArgs.Empty };

        /// <summary>Runs fill on the dialog of type T once it is shown modally.</summary>
        static void Answer<T>(Action<T> fill) where T : Form
        {
            // A WinForms timer ticks on the UI thread, so it keeps running inside the modal loop
            // of the ShowDialog call that blocks the test.
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // Only a modal T counts, so a non-modal form of the same type is never answered.
                T d = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Modal);
                if (d == null) return;
                // Disposed before fill runs, so fill runs once even if it opens another dialog. If
                // no T is ever shown, the timer keeps ticking.
                timer.Dispose();
                fill(d);
            };
            timer.Start();
        }

        /// <summary>
        /// Searches child controls at every depth. A missing name throws on [0] instead of
        /// returning null.
        /// </summary>
        static Control Find(Form f, string name) { return f.Controls.Find(name, true)[0]; }

        static void Ok(Form f) { ((Button)Find(f, "buttonOK")).PerformClick(); }

        /// <summary>
        /// Each '/'-separated segment must match exactly one child by Text. Single throws on none
        /// or on duplicates, e.g. "设备驱动/虚拟驱动".
        /// </summary>
        static TreeNode Node(TreeView tree, string path)
        {
            TreeNodeCollection nodes = tree.Nodes;
            TreeNode node = null;
            foreach (string text in path.Split('/'))
            {
                node = nodes.Cast<TreeNode>().Single(n => n.Text == text);
                nodes = node.Nodes;
            }
            return node;
        }

        /// <summary>
        /// Text followed by its children in parentheses, e.g. "A(B())" for A with one leaf child B.
        /// </summary>
        static string Dump(TreeNodeCollection nodes)
        {
            return string.Concat(nodes.Cast<TreeNode>().Select(n => n.Text + "(" + Dump(n.Nodes) + ")"));
        }

        /// <summary>
        /// Image and selected-image index of every node, so the icons can be compared after a
        /// reopen.
        /// </summary>
        static string Images(TreeNodeCollection nodes)
        {
            return string.Concat(nodes.Cast<TreeNode>().Select(n => n.ImageIndex + "/" + n.SelectedImageIndex + " " + Images(n.Nodes)));
        }

        static List<DeviceManage> Read(string file)
        {
            using (var r = new StreamReader(file))
                return (List<DeviceManage>)new XmlSerializer(typeof(List<DeviceManage>)).Deserialize(r);
        }

        /// <summary>
        /// The device kind is chosen by a substring of the name. Any name without one of the three
        /// markers, such as "事件设备", gets the event grid.
        /// </summary>
        static iScadaEdit.virtualForm Device(string name)
        {
            var form = new iScadaEdit.virtualForm { Text = name };
            form.DeviceList.Add(new DeviceManage { DeviceName = name });
            if (name.Contains("VirtualDev")) form.loadvirtualme();
            else if (name.Contains("ModbusRtuDev")) form.loadOPCme();
            else if (name.Contains("ModbusTcpDev")) form.loadUSERme();
            else form.loadEventme();
            return form;
        }

        /// <summary>
        /// Must pick the same kind as Device. Otherwise the row is added by a loader for a grid
        /// that was not built.
        /// </summary>
        static void AddRow(iScadaEdit.virtualForm form)
        {
            if (form.Text.Contains("VirtualDev")) form.addvirrow(null);
            else if (form.Text.Contains("ModbusRtuDev")) form.addOPCrow(null);
            else if (form.Text.Contains("ModbusTcpDev")) form.addUSERrow(null);
            else form.addEventrow(null);
        }

        /// <summary>
        /// Empty fields show as nothing between pipes, as in "||" in the expected strings.
        /// </summary>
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
            // The second file is written from the reloaded form, so equal text proves that load
            // and save lose nothing.
            string first = Path.Combine(Dir, name + ".dev"), second = Path.Combine(Dir, name + "2.dev");
            var form = Device(name);
            AddRow(form);
            form.SaveVar(first);
            Assert.Equal(expected, Summary(Read(first)[0].AllVarList.Single()));

            var again = Device(name);
            again.LoadVar(first);
            // Header row plus the one saved row.
            Assert.Equal(2, again.virGrid.RowsCount);
            again.SaveVar(second);
            Assert.Equal(File.ReadAllText(first), File.ReadAllText(second));
        }

        [Fact]
        public void DeletingTheSelectedRowDropsItFromTheSavedDevice()
        {
            // Two rows give Var1 at row 1 and Var2 at row 2. Deleting focused row 1 leaves only
            // Var2.
            var form = Device("VirtualDev1");
            AddRow(form);
            AddRow(form);
            form.virGrid.Selection.FocusRow(1);
            form.deletevirrow(null);
            form.SaveVar(Path.Combine(Dir, "deleted.dev"));
            Assert.Equal("VirtualDev1_Var2", Read(Path.Combine(Dir, "deleted.dev"))[0].AllVarList.Single().Name);
            // The selection stays on row 1, which now holds Var2.
            Assert.Equal(new[] { 1 }, form.virGrid.Selection.GetSelectionRegion().GetRowsIndex());
        }

        static List<iScadaEdit.virtualForm> Devices()
        {
            return (List<iScadaEdit.virtualForm>)typeof(iScadaEdit.mainForm).GetField("DeviceFormList", Static).GetValue(null);
        }

        /// <summary>Builds Demo (Form1 with a rectangle, VirtualDev1 with a row, the event device) and saves it.</summary>
        static string NewProject(iScadaEdit.mainForm frm)
        {
            // A fresh folder per call. The project itself goes into a subfolder named after it,
            // hence the returned dir/Demo/Demo.iScada.
            string dir = Path.Combine(Path.GetTempPath(), "iScadaEdit" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            TreeView tree = Field<iScadaEdit.Solution>(frm, "m_solutionExplorer").solutionwindow;
            // Registered before the click, because toolStripButtonNew_Click blocks in ShowDialog
            // until the timer answers.
            Answer<iScadaEdit.FormNewProject>(d =>
            {
                Find(d, "textPath").Text = dir;
                Find(d, "textName").Text = "Demo";
                Ok(d);
            });
            Call(frm, "toolStripButtonNew_Click", Click);
            // The menu handlers act on tree.SelectedNode, so the right folder is selected before
            // each call.
            tree.SelectedNode = Node(tree, "画面编辑");
            Call(frm, "newToolStripMenuItem_Click", Click);
            // frmedit is the screen created last, here Form1.
            DrawDoc doc = Field<iScadaEdit.FormEdit>(frm, "frmedit").drawArea.Document;
            doc.DrawObjectList.Add(new DrawRectangle { Width = 30, Height = 20 });
            // Without a main screen the runtime opens nothing and reports it.
            doc.IsMainform = true;
            tree.SelectedNode = Node(tree, "设备驱动");
            Call(frm, "ToolStripMenuItemVirtual_Click", Click);
            tree.SelectedNode = Node(tree, "设备驱动/虚拟驱动");
            Call(frm, "ToolStripMenuItemNew_Click", Click);
            // DevForm is the device window created last, here VirtualDev1.
            Field<iScadaEdit.virtualForm>(frm, "DevForm").addvirrow(frm);
            tree.SelectedNode = Node(tree, "事件设置");
            Call(frm, "newToolStripMenuItem_Click", Click);
            Call(frm, "toolStripButtonSave_Click", Click);
            return Path.Combine(dir, "Demo", "Demo.iScada");
        }

        [Fact]
        public void SavedProjectReopensInEditorAndRuntime()
        {
            var frm = new iScadaEdit.mainForm();
            string file = NewProject(frm);
            TreeView tree = Field<iScadaEdit.Solution>(frm, "m_solutionExplorer").solutionwindow;
            // Captured before closing to prove the reopened tree gets the same icons.
            string shape = Images(tree.Nodes);
            Assert.Equal("画面编辑(Form1())设备驱动(虚拟驱动(VirtualDev1()))事件设置(事件设备())", Dump(tree.Nodes));
            Assert.StartsWith("<iScada>", File.ReadAllText(file));
            frm.CloseProject();
            frm.Dispose();

            frm = new iScadaEdit.mainForm();
            tree = Field<iScadaEdit.Solution>(frm, "m_solutionExplorer").solutionwindow;
            // Empty means no message box appeared while opening.
            Assert.Empty(AnswerDialogs(file, () => Call(frm, "toolStripButtonOpen_Click", Click)));
            Assert.Equal("画面编辑(Form1())设备驱动(虚拟驱动(VirtualDev1()))事件设置(事件设备())", Dump(tree.Nodes));
            Assert.Equal(shape, Images(tree.Nodes));
            Assert.Equal(new[] { "VirtualDev1", "事件设备" }, Devices().Select(d => d.Text));
            Assert.Equal(2, Devices()[0].virGrid.RowsCount);
            var screen = Field<List<iScadaEdit.FormEdit>>(frm, "editFormList").Single();
            Assert.Equal("Form1", screen.Text);
            Assert.IsType<DrawRectangle>(screen.drawArea.Document.DrawObjectList.Single());
            // A double-click on a header cell or outside the cells of a device grid opens no picker.
            SourceGrid.Grid rules = Devices()[1].virGrid;
            // Cell (0, 1) is in header row 0. The second point, at y 1000, lies below every cell.
            var header = (System.Drawing.Rectangle)Call(rules, "CellRect", 0, 1);
            foreach (var at in new[] { header.Location + new System.Drawing.Size(2, 2), new System.Drawing.Point(2, 1000) })
            {
                // Each double-click is preceded by a press at the same point, as a real one would
                // be.
                Call(rules, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
                Assert.Empty(AnswerDialogs(null, () => Call(rules, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, at.X, at.Y, 0))));
            }
            // Confirming Open or New and then cancelling its dialog leaves no project, so Save keeps the file.
            string saved = File.ReadAllText(file);
            foreach (string button in new[] { "toolStripButtonOpen_Click", "toolStripButtonNew_Click" })
            {
                // A null file cancels the file dialog, and any message box is closed.
                AnswerDialogs(null, () => Call(frm, button, Click));
                Call(frm, "toolStripButtonSave_Click", Click);
                Assert.Equal(saved, File.ReadAllText(file));
                // The project is reopened so the next button starts from the same state.
                Assert.Empty(AnswerDialogs(file, () => Call(frm, "toolStripButtonOpen_Click", Click)));
            }
            frm.CloseProject();
            frm.Dispose();

            var run = new iScadaRun.mainForm();
            Assert.Empty(AnswerDialogs(file, () => Call(run, "menuItem1_Click", run, EventArgs.Empty)));
            Assert.Equal("画面编辑(Form1())设备驱动(虚拟驱动(VirtualDev1()))事件设置(事件设备())", Dump(Field<TreeView>(run, "treeExplore").Nodes));
            // The runtime keeps its own static device list, separate from the editor's.
            var runDevices = (List<iScadaRun.virtualForm>)typeof(iScadaRun.mainForm).GetField("DeviceFormList", Static).GetValue(null);
            Assert.Equal("VirtualDev1_Var1", runDevices[0].DeviceList[0].AllVarList.Single().Name);
            Assert.Equal("Form1", Field<List<iScadaRun.FormEdit>>(run, "editFormList").Single().Text);
            RuntimeTests.Close(run);
        }

        [Fact]
        public void ShapeBindingAndClickEventAreSetThroughTheirDialogs()
        {
            var frm = new iScadaEdit.mainForm();
            NewProject(frm);
            var screen = Field<iScadaEdit.FormEdit>(frm, "frmedit");
            screen.drawArea.Document.SelectedDrawObjectList.Add(screen.drawArea.Document.DrawObjectList[0]);
            // With the rectangle selected, the click fills the action pane for it.
            Call(frm, "frmedit_MouseClick", screen.drawArea, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));

            PropertyGridEx.PropertyGridEx actions = Field<iScadaEdit.Action>(frm, "m_actionWindow").propertyGrid;
            var fill = actions.Item.GetProperties().Cast<CustomProperty.CustomPropertyDescriptor>().Single(p => p.Name == "填充色");
            // Registered before OnClick, which shows VarForm modally.
            Answer<iScadaEdit.VarForm>(d =>
            {
                ((ListBox)Find(d, "listVar")).SelectedItem = "VirtualDev1_Var1";
                ((Button)Find(d, "buttonInsert")).PerformClick();
                d.FillColor = System.Drawing.Color.Blue;
                Ok(d);
            });
            CustomProperty cp = (CustomProperty)fill.CustomProperty;
            // The result is "#variable#colour#". Color.Blue.ToArgb() is 0xFF0000FF, which is
            // -16776961 as an int.
            Assert.Equal("#VirtualDev1_Var1#" + System.Drawing.Color.Blue.ToArgb() + "#", cp.OnClick(fill, null));

            PropertyGridEx.PropertyGridEx events = Field<iScadaEdit.Event>(frm, "m_eventWindow").GetEventProperty;
            var click = events.Item.GetProperties().Cast<CustomProperty.CustomPropertyDescriptor>().Single();
            Answer<iScadaEdit.EventSetupForm>(d => { d.sComboxContent = "设置变量值"; d.sContent = "VirtualDev1_Var1"; d.sValue = "5"; Ok(d); });
            // The result is "#action#target#value#".
            Assert.Equal("#设置变量值#VirtualDev1_Var1#5#", ((CustomProperty)click.CustomProperty).OnClick(click, null));
            frm.CloseProject();
            frm.Dispose();
        }

        [Fact]
        public void DeviceSettingsInThePropertyPaneAreWrittenToTheDevice()
        {
            var frm = new iScadaEdit.mainForm();
            // Shown so that the tree nodes get real Bounds for the click below.
            frm.Show();
            NewProject(frm);
            TreeView tree = Field<iScadaEdit.Solution>(frm, "m_solutionExplorer").solutionwindow;
            PropertyGrid grid = Field<iScadaEdit.Property>(frm, "m_propertyWindow").propertyGrid;
            // Each entry holds the menu handler, the folder node, then two (property, value) pairs
            // at indexes 2 to 5.
            foreach (var kind in new[] { new[] { "ToolStripMenuItemUser_Click", "ModbusTcp驱动", "Ip", "127.0.0.1", "Port", "1502" },
                                         new[] { "ToolStripMenuItemOPC_Click", "ModbusRtu驱动", "PortName", "/tmp/ttyA", "BaudRate", "19200" } })
            {
                tree.SelectedNode = Node(tree, "设备驱动");
                Call(frm, kind[0], Click);
                tree.SelectedNode = Node(tree, "设备驱动/" + kind[1]);
                Call(frm, "ToolStripMenuItemNew_Click", Click);
                TreeNode dev = tree.SelectedNode = Node(tree, "设备驱动/" + kind[1]).Nodes[0];
                // A click on the node makes the property pane show that device's settings.
                Call(frm, "solutionwindow_MouseClick", tree, new MouseEventArgs(MouseButtons.Left, 1, dev.Bounds.X + 2, dev.Bounds.Y + 2, 0));
                for (int i = 2; i < 6; i += 2)
                {
                    var item = System.ComponentModel.TypeDescriptor.GetProperties(grid.SelectedObject)[kind[i]];
                    object old = item.GetValue(grid.SelectedObject);
                    // The string is converted to the property's type, e.g. "19200" to an int.
                    item.SetValue(grid.SelectedObject, Convert.ChangeType(kind[i + 1], item.PropertyType));
                    // Setting a value through the descriptor bypasses the grid. The grid's change
                    // handler is therefore raised by hand, with the GridItem found by label
                    // anywhere in the tree.
                    GridItem root = grid.SelectedGridItem;
                    while (root.Parent != null) root = root.Parent;
                    GridItem changed = All(root).First(g => g.Label == kind[i]);
                    Call(grid, "OnPropertyValueChanged", new PropertyValueChangedEventArgs(changed, old));
                }
                DeviceManage dm = Devices().Single(d => d.Text == dev.Text).DeviceList[0];
                // DeviceAddr holds the Ip or the PortName. The TCP port is stored in Rename, the
                // RTU baud rate in BaudRate.
                Assert.Equal(new[] { kind[3], kind[5] }, new[] { dm.DeviceAddr, kind[4] == "Port" ? dm.Rename : dm.BaudRate.ToString() });
            }
            frm.CloseProject();
            frm.Dispose();
        }

        static IEnumerable<GridItem> All(GridItem g)
        {
            // Depth-first, with g itself first.
            return new[] { g }.Concat(g.GridItems.Cast<GridItem>().SelectMany(All));
        }

        static iScadaEdit.mainForm Editor()
        {
            // Clears devices left by earlier tests in the static list.
            Devices().Clear();
            var f = new iScadaEdit.mainForm();
            f.Show();
            // Lets the shown form and its dock panes lay out before the test drives them.
            Pump(200);
            return f;
        }

        static void Close(iScadaEdit.mainForm f)
        {
            Devices().Clear();
            f.Dispose();
        }

        /// <summary>A mouse press into the control, as the message loop hands it to the theme first.</summary>
        static void ClickInto(iScadaEdit.mainForm f, Control c)
        {
            // 0x201 is the Win32 left-button-down message. It is fed straight to the theme's
            // filter, as the message loop would do.
            var m = Message.Create(c.Handle, 0x201, IntPtr.Zero, IntPtr.Zero);
            ((IMessageFilter)Field<DockPanel>(f, "dockPanel1").Theme).PreFilterMessage(ref m);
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
                // Activated and pumped so the pane lays out the button of the selected item.
                action.Activate();
                Pump(100);
                GridItem root = action.propertyGrid.SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                // The item is looked up one level under the category items.
                action.propertyGrid.SelectedGridItem = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).First(i => i.Label == "边缘宽");
                Pump(100);

                // Every open VarForm is answered by setting DialogResult. The timer keeps ticking
                // until it is disposed, so a second picker is answered too.
                var timer = new Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    foreach (iScadaEdit.VarForm d in Application.OpenForms.OfType<iScadaEdit.VarForm>().ToList())
                    {
                        d.VarExpress = "VirtualDev1_Var1";
                        d.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                // The only visible button in the grid belongs to the selected item.
                try { RuntimeTests.All(action.propertyGrid).OfType<Button>().Single(b => b.Visible).PerformClick(); }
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
                ClickInto(f, form2.drawArea);
                Assert.Same(form2, Field<iScadaEdit.FormEdit>(f, "frmedit"));
                // Deleting the shown screen from the tree makes the screen shown in its place the current one.
                ClickInto(f, Field<iScadaEdit.Solution>(f, "m_solutionExplorer").solutionwindow);
                Call(f, "DeleteForm", "Form2");
                Assert.Same(form1, Field<iScadaEdit.FormEdit>(f, "frmedit"));
                // With Form10 opened before Form1, deleting Form1 leaves Form10.
                Call(f, "DeleteForm", "Form1");
                Call(f, "newFormEdit", "Form10");
                Call(f, "newFormEdit", "Form1");
                Call(f, "DeleteForm", "Form1");
                Assert.Equal("Form10", Field<List<iScadaEdit.FormEdit>>(f, "editFormList").Single().Text);

                // Two device windows: the row menu adds to the one clicked last.
                typeof(iScadaEdit.mainForm).GetField("myProjectPath", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(f, Dir);
                SaveDev(Dir, "VirtualDev1");
                SaveDev(Dir, "ModbusTcpDev1");
                f.OpenDevForm("VirtualDev1");
                var virtualDev = Field<iScadaEdit.virtualForm>(f, "DevForm");
                f.OpenDevForm("ModbusTcpDev1");
                var tcpDev = Field<iScadaEdit.virtualForm>(f, "DevForm");
                ClickInto(f, virtualDev.virGrid);
                Call(f, "ToolStripMenuItemAdd_Click", null, EventArgs.Empty);
                ClickInto(f, tcpDev.virGrid);
                Call(f, "ToolStripMenuItemAdd_Click", null, EventArgs.Empty);
                Call(f, "ToolStripMenuItemAdd_Click", null, EventArgs.Empty);
                // Header plus one row for VirtualDev1, and header plus two rows for ModbusTcpDev1.
                Assert.Equal(new[] { 2, 3 }, new[] { virtualDev.virGrid.RowsCount, tcpDev.virGrid.RowsCount });
            }
            finally { Close(f); }
        }
    }
}
