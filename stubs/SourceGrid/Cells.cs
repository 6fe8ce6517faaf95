// Stand-in for SourceGrid's cells (namespace SourceGrid.Cells): a typed text cell, a cell edited
// through an editor, the column header and the check box, as iScadaEdit creates and reads them.
using System;
using System.Globalization;
using SourceGrid.Cells.Editors;

namespace SourceGrid.Cells
{
    public interface ICellVirtual
    {
        string DisplayText { get; }
    }

    public interface ICell : ICellVirtual
    {
    }

    public class Cell : ICell
    {
        /// <summary>A cell holding a value of the given type, edited as text.</summary>
        public Cell(object value, Type type)
        {
            Value = value;
            ValueType = type;
        }

        /// <summary>A cell edited with the editor's control.</summary>
        public Cell(object value, EditorBase editor)
        {
            Value = value;
            Editor = editor;
            ValueType = editor.ValueType;
        }

        internal object Value { get; set; }
        internal Type ValueType { get; }
        internal EditorBase Editor { get; }

        public string DisplayText
        {
            get { return Value == null ? "" : Convert.ToString(Value, CultureInfo.CurrentCulture); }
        }
    }

    public class ColumnHeader : Cell
    {
        public ColumnHeader(object value) : base(value, (Type)null)
        {
        }
    }

    /// <summary>Shows a box; DisplayText is "True" or "False". A click toggles it.</summary>
    public class CheckBox : Cell
    {
        public CheckBox(string caption, bool? checkedValue) : base(checkedValue, typeof(bool))
        {
            Caption = caption;
        }

        internal string Caption { get; }
    }
}
