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
            propertyGrid.Dock = DockStyle.Fill;
            Controls.Add(propertyGrid);
            HideOnClose = true;
            ShowHint = DockState.DockRight;
            Text = TabText = "属性视图";
        }
    }
}
