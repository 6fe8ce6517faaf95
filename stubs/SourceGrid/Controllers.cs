// Stand-in for SourceGrid's cell controllers (namespace SourceGrid.Cells.Controllers): in-place
// editing of a Grid cell with a text box or the cell's editor control; Enter or leaving commits,
// Escape cancels.
using System.Windows.Forms;
using DevAge.Windows.Forms;
using SourceGrid.Cells.Models;

namespace SourceGrid.Cells.Controllers
{
    public class EditController
    {
        readonly Grid grid;
        readonly DevAgeTextBox textBox = new DevAgeTextBox();
        Cell cell;
        Control control;

        internal EditController(Grid grid)
        {
            this.grid = grid;
        }

        /// <summary>Puts the editing control over the cell; typed (if any) replaces its text.</summary>
        internal void Begin(Position p, string typed)
        {
            End(true);
            Cell c = grid[p.Row, p.Column] as Cell;
            if (c == null || c is ColumnHeader || c is CheckBox)
                return;
            cell = c;
            control = c.Editor != null ? c.Editor.EditControl : textBox;
            control.Bounds = grid.CellRect(p.Row, p.Column);
            control.Text = typed ?? c.DisplayText;
            control.KeyDown += ControlKeyDown;
            control.Leave += ControlLeave;
            grid.Controls.Add(control);
            control.Focus();
            TextBox box = control as TextBox;
            if (box != null)
                box.Select(box.TextLength, 0);
        }

        internal void End(bool commit)
        {
            if (cell == null)
                return;
            Cell c = cell;
            Control ctl = control;
            cell = null;
            control = null;
            ctl.KeyDown -= ControlKeyDown;
            ctl.Leave -= ControlLeave;
            object value;
            if (commit && ValueModel.TryParse(ctl.Text, c.ValueType, out value))
                c.Value = value;
            if (ctl.ContainsFocus)
                grid.Focus();
            grid.Controls.Remove(ctl);
            grid.Invalidate();
        }

        void ControlKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                End(e.KeyCode == Keys.Enter);
            }
        }

        void ControlLeave(object sender, System.EventArgs e)
        {
            End(true);
        }
    }
}
