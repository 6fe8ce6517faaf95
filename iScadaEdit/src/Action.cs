using WeifenLuo.WinFormsUI.Docking;

namespace iScadaEdit
{
    /// <summary>
    /// Animation pane: the variable bindings of the selected shape.
    /// </summary>
    public class Action : ToolWindow
    {
        public PropertyGridEx.PropertyGridEx propertyGrid = new PropertyGridEx.PropertyGridEx();

        public Action()
        {
            InitPane("动画视图", DockState.DockRight, propertyGrid);
        }
    }
}
