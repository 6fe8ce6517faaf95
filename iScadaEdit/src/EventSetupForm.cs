/*
 * Modal dialog that edits one event as three strings: a kind picked from a fixed list, a content
 * and a value. The caller fills sComboxContent, sContent and sValue, shows the form, and reads the
 * same properties back once ShowDialog returns DialogResult.OK; the form itself never interprets
 * them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iScadaEdit
{
    /// <summary>
    /// Sets one event: its kind, its content (a screen, a variable, a program or a sound) and,
    /// for 设置变量值, the value. The empty kind clears the event.
    /// </summary>
    public class EventSetupForm : Form
    {
        ComboBox comboKind = new ComboBox();
        TextBox textContent = new TextBox();
        TextBox textValue = new TextBox();

        public EventSetupForm()
        {
            Text = "事件设置";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 140);

            Label labelKind = new Label();
            labelKind.Text = "事件类型:";
            labelKind.SetBounds(10, 13, 70, 20);
            comboKind.Name = "comboKind";
            // DropDownList allows only the listed kinds, so the getter always returns one of these
            // items or "".
            comboKind.DropDownStyle = ComboBoxStyle.DropDownList;
            // Index 0 is the empty kind; the setter matches a stored kind against these exact
            // strings, so it must be equal character for character to be selected.
            comboKind.Items.AddRange(new object[] { "", "打开画面", "设置变量值", "执行程序", "播放声音" });
            comboKind.SetBounds(85, 10, 265, 22);
            Label labelContent = new Label();
            labelContent.Text = "事件内容:";
            labelContent.SetBounds(10, 43, 70, 20);
            textContent.Name = "textContent";
            textContent.SetBounds(85, 40, 265, 22);
            Label labelValue = new Label();
            labelValue.Text = "变量值:";
            labelValue.SetBounds(10, 73, 70, 20);
            textValue.Name = "textValue";
            textValue.SetBounds(85, 70, 265, 22);

            Button buttonOK = new Button();
            buttonOK.Name = "buttonOK";
            buttonOK.Text = "确定";
            buttonOK.SetBounds(194, 105, 75, 25);
            // OK is closed by its handler, not by Button.DialogResult; either way ShowDialog ends
            // with DialogResult.OK.
            buttonOK.Click += new EventHandler(buttonOK_Click);
            Button buttonCancel = new Button();
            buttonCancel.Text = "取消";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(275, 105, 75, 25);

            Controls.AddRange(new Control[] { labelKind, comboKind, labelContent, textContent, labelValue, textValue, buttonOK, buttonCancel });
            // Enter presses OK and Esc presses Cancel.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// A kind not in the list selects nothing and reads back as "".
        /// </summary>
        public string sComboxContent
        {
            // No selection and the empty first item both read back as "", so the caller cannot
            // tell them apart.
            get { return comboKind.SelectedIndex < 0 ? "" : comboKind.SelectedItem.ToString(); }
            set { comboKind.SelectedIndex = comboKind.Items.IndexOf(value); }
        }

        public string sContent
        {
            get { return textContent.Text; }
            set { textContent.Text = value; }
        }

        public string sValue
        {
            get { return textValue.Text; }
            set { textValue.Text = value; }
        }

        void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
}
