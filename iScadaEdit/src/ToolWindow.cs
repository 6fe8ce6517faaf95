using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace iScadaEdit
{
    /// <summary>
    /// Base of the editor's dockable windows: the panes, the toolbox and the device windows.
    /// </summary>
    public class ToolWindow : DockContent
    {
        /// <summary>
        /// Sets up a pane: its controls fill it, closing hides it, and text is its caption and tab.
        /// </summary>
        protected void InitPane(string text, DockState hint, params Control[] fill)
        {
            foreach (Control c in fill)
            {
                c.Dock = DockStyle.Fill;
                Controls.Add(c);
            }
            HideOnClose = true;
            ShowHint = hint;
            Text = TabText = text;
        }
    }
}
