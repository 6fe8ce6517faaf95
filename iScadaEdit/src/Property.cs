using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace iScadaEdit
{
    /// <summary>
    /// Property pane: shows the selected shape, screen or device settings.
    /// </summary>
    public class Property : ToolWindow
    {
        public PropertyGrid propertyGrid = new PropertyGrid();

        public Property()
        {
            InitPane("属性视图", DockState.DockRight, propertyGrid);
        }
    }
}
