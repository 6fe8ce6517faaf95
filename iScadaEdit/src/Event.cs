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
            InitPane("事件视图", DockState.DockRight, eventGrid);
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
