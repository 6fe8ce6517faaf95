using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace iScadaEdit
{
    /// <summary>
    /// Event pane: the mouse-click event of the selected shape.
    /// </summary>
    public class Event : ToolWindow
    {
        PropertyGridEx.PropertyGridEx eventGrid = new PropertyGridEx.PropertyGridEx();

        public Event()
        {
            eventGrid.Dock = DockStyle.Fill;
            Controls.Add(eventGrid);
            HideOnClose = true;
            ShowHint = DockState.DockRight;
            Text = TabText = "事件视图";
        }

        public PropertyGridEx.PropertyGridEx GetEventProperty
        {
            get
            {
                return eventGrid;
            }
        }
    }
}
