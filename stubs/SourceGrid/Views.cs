// Stand-in for SourceGrid's cell views (namespace SourceGrid.Cells.Views): paints and measures the
// cells of the Grid stand-in (header, check box, text).
using System.Drawing;
using System.Windows.Forms;

namespace SourceGrid.Cells.Views
{
    public static class CellView
    {
        const TextFormatFlags Flags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine
            | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis;

        internal static int Measure(Cell cell, Font font)
        {
            if (cell == null)
                return 0;
            int w = TextRenderer.MeasureText(Text(cell), font).Width + 10;
            return cell is CheckBox ? w + 16 : w;
        }

        internal static void Paint(Graphics g, Rectangle rc, Cell cell, Font font, bool selected, bool focused)
        {
            bool header = cell is ColumnHeader;
            using (Brush back = new SolidBrush(header ? SystemColors.Control : selected ? Color.FromArgb(204, 224, 255) : SystemColors.Window))
                g.FillRectangle(back, rc);
            if (header)
                ControlPaint.DrawBorder3D(g, rc, Border3DStyle.RaisedInner);
            else
                g.DrawRectangle(SystemPens.ControlLight, rc.X, rc.Y, rc.Width - 1, rc.Height - 1);
            if (cell == null)
                return;
            Rectangle text = new Rectangle(rc.X + 4, rc.Y, rc.Width - 6, rc.Height);
            CheckBox box = cell as CheckBox;
            if (box != null)
            {
                bool on = box.Value is bool && (bool)box.Value;
                ControlPaint.DrawCheckBox(g, rc.X + 4, rc.Y + (rc.Height - 13) / 2, 13, 13, on ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                text = new Rectangle(text.X + 16, text.Y, text.Width - 16, text.Height);
            }
            TextRenderer.DrawText(g, Text(cell), font, text, SystemColors.WindowText, Flags);
            if (focused)
                g.DrawRectangle(SystemPens.Highlight, rc.X, rc.Y, rc.Width - 2, rc.Height - 2);
        }

        static string Text(Cell cell)
        {
            CheckBox box = cell as CheckBox;
            return box != null ? box.Caption ?? "" : cell.DisplayText;
        }
    }
}
