using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PropertyGridEx;
using VisualGraph;
using iScadaBasic;
using Xunit;
using static iScada.Tests.RuntimeTests;

namespace iScada.Tests
{
    /// <summary>
    /// The editor through mainForm's own handlers; its modal dialogs are answered from a timer.
    /// </summary>
    public class EditorTests
    {
        const System.Reflection.BindingFlags Static = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
        static readonly object[] Click = { null, EventArgs.Empty };

        /// <summary>Runs fill on the dialog of type T once it is shown modally.</summary>
        static void Answer<T>(Action<T> fill) where T : Form
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T d = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Modal);
                if (d == null) return;
                timer.Dispose();
                fill(d);
            };
            timer.Start();
        }

        static Control Find(Form f, string name) { return f.Controls.Find(name, true)[0]; }

        static void Ok(Form f) { ((Button)Find(f, "buttonOK")).PerformClick(); }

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

        static string Dump(TreeNodeCollection nodes)
        {
            return string.Concat(nodes.Cast<TreeNode>().Select(n => n.Text + "(" + Dump(n.Nodes) + ")"));
        }

        static string Images(TreeNodeCollection nodes)
        {
            return string.Concat(nodes.Cast<TreeNode>().Select(n => n.ImageIndex + "/" + n.SelectedImageIndex + " " + Images(n.Nodes)));
        }

        static List<iScadaEdit.virtualForm> Devices()
        {
            return (List<iScadaEdit.virtualForm>)typeof(iScadaEdit.mainForm).GetField("DeviceFormList", Static).GetValue(null);
        }

        /// <summary>Builds Demo (Form1 with a rectangle, VirtualDev1 with a row, the event device) and saves it.</summary>
        static string NewProject(iScadaEdit.mainForm frm)
        {
            string dir = Path.Combine(Path.GetTempPath(), "iScadaEdit" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            TreeView tree = Field<iScadaEdit.Solution>(frm, "m_solutionExplorer").solutionwindow;
            bool okWithPathOnly = true;
            Answer<iScadaEdit.FormNewProject>(d =>
            {
                Find(d, "textPath").Text = dir;
                okWithPathOnly = Find(d, "buttonOK").Enabled;
                Find(d, "textName").Text = "Demo";
                Ok(d);
            });
            Call(frm, "toolStripButtonNew_Click", Click);
            Assert.False(okWithPathOnly);
            tree.SelectedNode = Node(tree, "画面编辑");
            Call(frm, "newToolStripMenuItem_Click", Click);
            DrawDoc doc = Field<iScadaEdit.FormEdit>(frm, "frmedit").drawArea.Document;
            doc.DrawObjectList.Add(new DrawRectangle { Width = 30, Height = 20 });
            doc.IsMainform = true;
            tree.SelectedNode = Node(tree, "设备驱动");
            Call(frm, "ToolStripMenuItemVirtual_Click", Click);
            tree.SelectedNode = Node(tree, "设备驱动/虚拟驱动");
            Call(frm, "ToolStripMenuItemNew_Click", Click);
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
            string shape = Images(tree.Nodes);
            Assert.Equal("画面编辑(Form1())设备驱动(虚拟驱动(VirtualDev1()))事件设置(事件设备())", Dump(tree.Nodes));
            Assert.StartsWith("<iScada>", File.ReadAllText(file));
            frm.CloseProject();
            frm.Dispose();

            frm = new iScadaEdit.mainForm();
            tree = Field<iScadaEdit.Solution>(frm, "m_solutionExplorer").solutionwindow;
            Assert.Empty(AnswerDialogs(file, () => Call(frm, "toolStripButtonOpen_Click", Click)));
            Assert.Equal("画面编辑(Form1())设备驱动(虚拟驱动(VirtualDev1()))事件设置(事件设备())", Dump(tree.Nodes));
            Assert.Equal(shape, Images(tree.Nodes));
            Assert.Equal(new[] { "VirtualDev1", "事件设备" }, Devices().Select(d => d.Text));
            Assert.Equal(2, Devices()[0].virGrid.RowsCount);
            var screen = Field<List<iScadaEdit.FormEdit>>(frm, "editFormList").Single();
            Assert.Equal("Form1", screen.Text);
            Assert.IsType<DrawRectangle>(screen.drawArea.Document.DrawObjectList.Single());
            frm.CloseProject();
            frm.Dispose();

            var run = new iScadaRun.mainForm();
            Assert.Empty(AnswerDialogs(file, () => Call(run, "menuItem1_Click", run, EventArgs.Empty)));
            Assert.Equal("画面编辑(Form1())设备驱动(虚拟驱动(VirtualDev1()))事件设置(事件设备())", Dump(Field<TreeView>(run, "treeExplore").Nodes));
            var runDevices = (List<iScadaRun.virtualForm>)typeof(iScadaRun.mainForm).GetField("DeviceFormList", Static).GetValue(null);
            Assert.Equal("VirtualDev1_Var1", runDevices[0].DeviceList[0].AllVarList.Single().Name);
            Assert.Equal("Form1", Field<List<iScadaRun.FormEdit>>(run, "editFormList").Single().Text);
            runDevices.Clear();
            run.Dispose();
        }

        [Fact]
        public void ShapeBindingAndClickEventAreSetThroughTheirDialogs()
        {
            var frm = new iScadaEdit.mainForm();
            NewProject(frm);
            var screen = Field<iScadaEdit.FormEdit>(frm, "frmedit");
            screen.drawArea.Document.SelectedDrawObjectList.Add(screen.drawArea.Document.DrawObjectList[0]);
            Call(frm, "frmedit_MouseClick", screen.drawArea, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));

            PropertyGridEx.PropertyGridEx actions = Field<iScadaEdit.Action>(frm, "m_actionWindow").propertyGrid;
            var fill = actions.Item.GetProperties().Cast<CustomProperty.CustomPropertyDescriptor>().Single(p => p.Name == "填充色");
            Answer<iScadaEdit.VarForm>(d =>
            {
                ((ListBox)Find(d, "listVar")).SelectedItem = "VirtualDev1_Var1";
                ((Button)Find(d, "buttonInsert")).PerformClick();
                d.FillColor = System.Drawing.Color.Blue;
                Ok(d);
            });
            CustomProperty cp = (CustomProperty)fill.CustomProperty;
            Assert.Equal("#VirtualDev1_Var1#" + System.Drawing.Color.Blue.ToArgb() + "#", cp.OnClick(fill, null));

            PropertyGridEx.PropertyGridEx events = Field<iScadaEdit.Event>(frm, "m_eventWindow").GetEventProperty;
            var click = events.Item.GetProperties().Cast<CustomProperty.CustomPropertyDescriptor>().Single();
            Answer<iScadaEdit.EventSetupForm>(d => { d.sComboxContent = "设置变量值"; d.sContent = "VirtualDev1_Var1"; d.sValue = "5"; Ok(d); });
            Assert.Equal("#设置变量值#VirtualDev1_Var1#5#", ((CustomProperty)click.CustomProperty).OnClick(click, null));
            frm.CloseProject();
            frm.Dispose();
        }

        [Fact]
        public void DeviceSettingsInThePropertyPaneAreWrittenToTheDevice()
        {
            var frm = new iScadaEdit.mainForm();
            frm.Show();
            NewProject(frm);
            TreeView tree = Field<iScadaEdit.Solution>(frm, "m_solutionExplorer").solutionwindow;
            PropertyGrid grid = Field<iScadaEdit.Property>(frm, "m_propertyWindow").propertyGrid;
            foreach (var kind in new[] { new[] { "ToolStripMenuItemUser_Click", "ModbusTcp驱动", "Ip", "127.0.0.1", "Port", "1502" },
                                         new[] { "ToolStripMenuItemOPC_Click", "ModbusRtu驱动", "PortName", "/tmp/ttyA", "BaudRate", "19200" } })
            {
                tree.SelectedNode = Node(tree, "设备驱动");
                Call(frm, kind[0], Click);
                tree.SelectedNode = Node(tree, "设备驱动/" + kind[1]);
                Call(frm, "ToolStripMenuItemNew_Click", Click);
                TreeNode dev = tree.SelectedNode = Node(tree, "设备驱动/" + kind[1]).Nodes[0];
                Call(frm, "solutionwindow_MouseClick", tree, new MouseEventArgs(MouseButtons.Left, 1, dev.Bounds.X + 2, dev.Bounds.Y + 2, 0));
                for (int i = 2; i < 6; i += 2)
                {
                    var item = System.ComponentModel.TypeDescriptor.GetProperties(grid.SelectedObject)[kind[i]];
                    object old = item.GetValue(grid.SelectedObject);
                    item.SetValue(grid.SelectedObject, Convert.ChangeType(kind[i + 1], item.PropertyType));
                    GridItem root = grid.SelectedGridItem;
                    while (root.Parent != null) root = root.Parent;
                    GridItem changed = All(root).First(g => g.Label == kind[i]);
                    Call(grid, "OnPropertyValueChanged", new PropertyValueChangedEventArgs(changed, old));
                }
                DeviceManage dm = Devices().Single(d => d.Text == dev.Text).DeviceList[0];
                Assert.Equal(new[] { kind[3], kind[5] }, new[] { dm.DeviceAddr, kind[4] == "Port" ? dm.Rename : dm.BaudRate.ToString() });
            }
            frm.CloseProject();
            frm.Dispose();
        }

        static IEnumerable<GridItem> All(GridItem g)
        {
            return new[] { g }.Concat(g.GridItems.Cast<GridItem>().SelectMany(All));
        }
    }
}
