using System.Windows.Forms;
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
            propertyGrid.Dock = DockStyle.Fill;
            Controls.Add(propertyGrid);
            HideOnClose = true;
            ShowHint = DockState.DockRight;
            Text = TabText = "动画视图";
        }
    }
}
