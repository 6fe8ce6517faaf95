/*
 * Modal dialog for editing one variable expression: the caller sets VarExpress and FillColor,
 * fills the list with actionList, may hide the colour row with SetFillColorVisible, and reads the
 * values back after DialogResult.OK. Picking a name and pressing 插入, or double-clicking it, types
 * that name into the expression at the caret, so one expression can combine several variables with
 * hand-typed text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace iScadaEdit
{
    /// <summary>
    /// Picks a variable expression (and, for colour bindings, the colour shown while it holds).
    /// The expression is stored between '#' delimiters, so it may not contain '#'.
    /// </summary>
    public class VarForm : Form
    {
        TextBox textExpress = new TextBox();
        ListBox listVar = new ListBox();
        Panel panelColor = new Panel();
        Panel panelColorShow = new Panel();

        public VarForm()
        {
            Text = "变量表达式";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 290);

            Label labelExpress = new Label();
            labelExpress.Text = "表达式:";
            labelExpress.SetBounds(10, 13, 60, 20);
            textExpress.Name = "textExpress";
            textExpress.SetBounds(75, 10, 315, 22);
            Label labelVar = new Label();
            labelVar.Text = "变量:";
            labelVar.SetBounds(10, 43, 60, 20);
            listVar.Name = "listVar";
            listVar.SetBounds(75, 40, 230, 160);
            // Double-clicking a name does the same as 插入, through the same handler.
            listVar.DoubleClick += new EventHandler(buttonInsert_Click);
            Button buttonInsert = new Button();
            buttonInsert.Name = "buttonInsert";
            buttonInsert.Text = "插入";
            buttonInsert.SetBounds(315, 40, 75, 25);
            buttonInsert.Click += new EventHandler(buttonInsert_Click);

            Label labelColor = new Label();
            labelColor.Text = "颜色:";
            labelColor.SetBounds(0, 8, 60, 20);
            panelColorShow.BorderStyle = BorderStyle.FixedSingle;
            panelColorShow.SetBounds(65, 5, 60, 22);
            Button buttonColor = new Button();
            buttonColor.Text = "选择...";
            buttonColor.SetBounds(135, 4, 75, 25);
            buttonColor.Click += new EventHandler(buttonColor_Click);
            panelColor.SetBounds(10, 210, 380, 32);
            // The colour controls share one panel so SetFillColorVisible hides the whole row at
            // once.
            panelColor.Controls.AddRange(new Control[] { labelColor, panelColorShow, buttonColor });
            // Red is the colour a binding starts with unless the caller sets FillColor.
            FillColor = Color.Red;

            Button buttonOK = new Button();
            buttonOK.Name = "buttonOK";
            buttonOK.Text = "确定";
            buttonOK.SetBounds(234, 255, 75, 25);
            buttonOK.Click += new EventHandler(buttonOK_Click);
            Button buttonCancel = new Button();
            buttonCancel.Text = "取消";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(315, 255, 75, 25);

            Controls.AddRange(new Control[] { labelExpress, textExpress, labelVar, listVar, buttonInsert, panelColor, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        public string VarExpress
        {
            get { return textExpress.Text; }
            set { textExpress.Text = value; }
        }

        public Color FillColor
        {
            get { return panelColorShow.BackColor; }
            set { panelColorShow.BackColor = value; }
        }

        /// <summary>
        /// Lists the variable names (column 0 of the grid, as edited) of every device window;
        /// the event device's rows are events, not variables.
        /// </summary>
        public void actionList(List<virtualForm> forms)
        {
            // Cleared first, so calling it again lists each name once rather than appending.
            listVar.Items.Clear();
            foreach (virtualForm theForm in forms)
            {
                // Windows are told apart by caption alone; any whose Text contains 事件设备 is
                // skipped.
                if (theForm.Text.Contains("事件设备"))
                    continue;
                SourceGrid.Grid grid = theForm.virGrid;
                // Rows start at 1, leaving row 0 out; a grid with a single row adds nothing.
                for (int row = 1; row < grid.RowsCount; row++)
                {
                    // DisplayText gives the text the grid shows in column 0 of this row.
                    SourceGrid.CellContext cntx = new SourceGrid.CellContext(grid, new SourceGrid.Position(row, 0), grid.GetCell(row, 0));
                    listVar.Items.Add(cntx.DisplayText);
                }
            }
        }

        public void SetFillColorVisible(bool visible)
        {
            // Only the panel is hidden; FillColor keeps its value and can still be read.
            panelColor.Visible = visible;
        }

        void buttonInsert_Click(object sender, EventArgs e)
        {
            if (listVar.SelectedItem != null)
            {
                // Assigning SelectedText replaces any selected part of the expression, or inserts
                // at the caret when nothing is selected.
                textExpress.SelectedText = listVar.SelectedItem.ToString();
            }
        }

        void buttonColor_Click(object sender, EventArgs e)
        {
            ColorDialog dlg = new ColorDialog();
            // The colour dialog opens on the current colour, and cancelling leaves it unchanged.
            dlg.Color = FillColor;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                FillColor = dlg.Color;
            }
            dlg.Dispose();
        }

        void buttonOK_Click(object sender, EventArgs e)
        {
            // Enter and 确定 both come here, ending ShowDialog with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
