using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace iScadaEdit
{
    /// <summary>
    /// Output pane. Nothing writes to it yet.
    /// </summary>
    public class OutputWindow : ToolWindow
    {
        public OutputWindow()
        {
            TextBox textOutput = new TextBox();
            textOutput.Multiline = true;
            textOutput.ReadOnly = true;
            textOutput.Dock = DockStyle.Fill;
            Controls.Add(textOutput);
            HideOnClose = true;
            ShowHint = DockState.DockBottom;
            Text = TabText = "输出视图";
        }
    }
}
