using WeifenLuo.WinFormsUI.Docking;

namespace iScadaEdit
{
    /// <summary>
    /// Base of the editor's dockable windows: the panes, the toolbox and the device windows.
    /// </summary>
    public class ToolWindow : DockContent
    {
    }
}
