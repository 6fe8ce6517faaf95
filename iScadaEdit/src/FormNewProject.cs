/*
 * Modal dialog that collects a parent folder, typed or picked with a folder browser, and a project
 * name. OK and Cancel close it through their DialogResult values, and the caller reads MyPath and
 * MyPrjName afterwards, getting both exactly as they stand in the boxes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iScadaEdit
{
    /// <summary>
    /// New-project dialog: the parent folder and the project name, which becomes the project
    /// folder and the stem of "&lt;name&gt;.iScada".
    /// </summary>
    public class FormNewProject : Form
    {
        TextBox textPath = new TextBox();
        TextBox textName = new TextBox();
        Button buttonOK = new Button();

        public FormNewProject()
        {
            Text = "新建工程";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 110);

            Label labelPath = new Label();
            labelPath.Text = "工程位置:";
            labelPath.SetBounds(10, 13, 70, 20);
            textPath.Name = "textPath";
            textPath.SetBounds(85, 10, 285, 22);
            Button buttonBrowse = new Button();
            buttonBrowse.Text = "...";
            buttonBrowse.SetBounds(375, 9, 35, 24);
            buttonBrowse.Click += new EventHandler(buttonBrowse_Click);
            Label labelName = new Label();
            labelName.Text = "工程名称:";
            labelName.SetBounds(10, 43, 70, 20);
            textName.Name = "textName";
            textName.SetBounds(85, 40, 285, 22);

            buttonOK.Name = "buttonOK";
            buttonOK.Text = "确定";
            // Setting DialogResult on the button closes the dialog with OK without any click
            // handler.
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.SetBounds(214, 75, 75, 25);
            Button buttonCancel = new Button();
            buttonCancel.Text = "取消";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(295, 75, 75, 25);

            Controls.AddRange(new Control[] { labelPath, textPath, buttonBrowse, labelName, textName, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// Read-only: the path box changes only by typing or through the browse button.
        /// </summary>
        public string MyPath
        {
            get { return textPath.Text; }
        }

        public string MyPrjName
        {
            get { return textName.Text; }
        }

        void buttonBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            // The browser opens at the typed folder; if the user cancels, the box keeps its text.
            dlg.SelectedPath = MyPath;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                textPath.Text = dlg.SelectedPath;
            }
            // The dialog is disposed once its result has been copied into the box.
            dlg.Dispose();
        }
    }
}
