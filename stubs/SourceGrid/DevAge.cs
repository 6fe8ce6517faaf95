// Stand-in for DevAge.Windows.Forms (the control library under SourceGrid): the text box the Grid
// stand-in puts over a text cell while it is edited.
using System.Windows.Forms;

namespace DevAge.Windows.Forms
{
    public class DevAgeTextBox : TextBox
    {
        public DevAgeTextBox()
        {
            BorderStyle = BorderStyle.None;
        }
    }
}
