using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using VisualGraph;
using WeifenLuo.WinFormsUI.Docking;

namespace iScadaEdit
{
    /// <summary>
    /// 画面编辑窗口: a document tab holding the canvas. The Command* tools select the GraphType the
    /// next drag on the canvas adds; the canvas does the drawing, selecting and moving.
    /// </summary>
    public class FormEdit : DockContent
    {
        private VisualGraph.VisualGraph visualGraph1;

        public FormEdit()
        {
            visualGraph1 = new VisualGraph.VisualGraph();
            visualGraph1.BackColor = Color.White;
            visualGraph1.BorderStyle = BorderStyle.Fixed3D;
            visualGraph1.Dock = DockStyle.Fill;
            visualGraph1.Name = "visualGraph1";
            ClientSize = new Size(638, 455);
            Controls.Add(visualGraph1);
            Name = "FormEdit";
            Text = "FormEdit";
        }

        /// <summary>
        /// 获取画面控件
        /// </summary>
        public VisualGraph.VisualGraph drawArea
        {
            get { return visualGraph1; }
        }

        /// <summary>
        /// An empty screen with a solid light grey background.
        /// </summary>
        public void NewFormEdit(string name, int width, int height)
        {
            visualGraph1.Document.Name = name;
            visualGraph1.Document.Width = width;
            visualGraph1.Document.Height = height;
            visualGraph1.Document.DrawObjectList.Clear();
            visualGraph1.Document.SelectedDrawObjectList.Clear();
            visualGraph1.Document.LineStyle = LineStyle.Default;
            visualGraph1.Document.FillStyle = FillStyle.Default;
            visualGraph1.Document.FillStyle.Color = Color.FromArgb(220, 220, 220);
        }

        /// <summary>
        /// Reads a screen file; the given name overrides the name stored in the file.
        /// </summary>
        public void CommandOpen(string spath, string name)
        {
            using (FileStream fs = new FileStream(spath, FileMode.Open))
            {
                visualGraph1.Document = (DrawDoc)new XmlSerializer(typeof(DrawDoc)).Deserialize(fs);
            }
            visualGraph1.Document.Name = name;
            visualGraph1.Invalidate();
        }

        /// <summary>
        /// Writes the screen file the runtime's CommandOpen reads.
        /// </summary>
        public void CommandSave(string spath)
        {
            using (FileStream fs = new FileStream(spath, FileMode.Create))
            {
                new XmlSerializer(typeof(DrawDoc)).Serialize(fs, visualGraph1.Document);
            }
        }

        public bool IsDrawing()
        {
            return visualGraph1.DrawingType != 0;
        }

        public void CommandPointer() { visualGraph1.DrawingType = 0; }
        public void CommandLine() { visualGraph1.DrawingType = 1; }
        public void CommandPoly() { visualGraph1.DrawingType = 2; }
        public void CommandCircle() { visualGraph1.DrawingType = 3; }
        public void CommandRetangle() { visualGraph1.DrawingType = 4; }
        public void CommandText() { visualGraph1.DrawingType = 5; }
        public void CommandButton() { visualGraph1.DrawingType = 6; }
        public void CommandPic() { visualGraph1.DrawingType = 7; }
        public void CommandCurve() { visualGraph1.DrawingType = 9; }
        // 报警 and 仪表 have no toolbox node and no shape.
        public void CommandAlarmlist() { }
        public void CommandMeter() { }
    }
}
