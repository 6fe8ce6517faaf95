// Stand-in for SourceGrid's selection (namespace SourceGrid.Selection): the selected cells of a
// Grid, read by iScadaEdit as the rows of the selection region, and FocusRow.
using System;

namespace SourceGrid.Selection
{
    public class SelectionBase
    {
        readonly Grid grid;
        Position anchor = Position.Empty;

        internal SelectionBase(Grid grid)
        {
            this.grid = grid;
            Focus = Position.Empty;
        }

        internal Position Focus { get; private set; }

        public RangeRegion GetSelectionRegion()
        {
            if (Focus.Row < 0)
                return new RangeRegion(new int[0]);
            int first = Math.Min(anchor.Row, Focus.Row);
            int[] rows = new int[Math.Abs(anchor.Row - Focus.Row) + 1];
            for (int i = 0; i < rows.Length; i++)
                rows[i] = first + i;
            return new RangeRegion(rows);
        }

        public void FocusRow(int row)
        {
            Select(new Position(row, Math.Max(Focus.Column, 0)), false);
        }

        /// <summary>Focuses p; with extend the range from the anchor to p stays selected.</summary>
        internal void Select(Position p, bool extend)
        {
            if (!extend || anchor.Row < 0)
                anchor = p;
            Focus = p;
            grid.Invalidate();
        }

        internal void Clear()
        {
            anchor = Focus = Position.Empty;
        }

        internal bool Contains(int row, int column)
        {
            return Focus.Row >= 0
                && row >= Math.Min(anchor.Row, Focus.Row) && row <= Math.Max(anchor.Row, Focus.Row)
                && column >= Math.Min(anchor.Column, Focus.Column) && column <= Math.Max(anchor.Column, Focus.Column);
        }
    }

    public class RangeRegion
    {
        readonly int[] rows;

        internal RangeRegion(int[] rows)
        {
            this.rows = rows;
        }

        public int[] GetRowsIndex()
        {
            return rows;
        }
    }
}
