/*
 * About box showing the product name on two lines, closed by its single button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace iScadaEdit
{
    public class about : Form
    {
        public about()
        {
            Text = "关于";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 100);
            Label labelName = new Label();
            labelName.Text = "APMC工业控制组态软件\r\niScada 组态编辑器";
            labelName.SetBounds(15, 15, 270, 40);
            Button buttonOK = new Button();
            buttonOK.Text = "确定";
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.SetBounds(210, 65, 75, 25);
            Controls.Add(labelName);
            Controls.Add(buttonOK);
            // Enter and Esc both press the one button, so either closes the box with
            // DialogResult.OK.
            AcceptButton = CancelButton = buttonOK;
        }
    }
}
