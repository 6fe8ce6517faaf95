/*
 * Bottom-docked output pane with a caption and no child controls; closing it hides it.
 */
using WeifenLuo.WinFormsUI.Docking;

namespace iScadaEdit
{
    /// <summary>
    /// Output pane.
    /// </summary>
    public class OutputWindow : ToolWindow
    {
        public OutputWindow()
        {
            InitPane("输出视图", DockState.DockBottom);
        }
    }
}
