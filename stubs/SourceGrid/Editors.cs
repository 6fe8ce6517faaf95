// Stand-in for SourceGrid's cell editors (namespace SourceGrid.Cells.Editors): the combo-box editor
// whose Control is a WinForms ComboBox, as iScadaEdit uses it.
using System;
using System.Collections;
using System.Windows.Forms;

namespace SourceGrid.Cells.Editors
{
    public abstract class EditorBase
    {
        internal EditorBase(Type valueType)
        {
            ValueType = valueType;
        }

        internal Type ValueType { get; }

        /// <summary>The control put over the cell while it is edited.</summary>
        internal abstract Control EditControl { get; }
    }

    public class ComboBox : EditorBase
    {
        /// <summary>Offers the values in a drop-down; with exclusive false other text may be typed.</summary>
        public ComboBox(Type valueType, ICollection standardValues, bool standardValuesExclusive) : base(valueType)
        {
            Control = new System.Windows.Forms.ComboBox();
            Control.DropDownStyle = standardValuesExclusive ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            foreach (object v in standardValues)
                Control.Items.Add(v);
        }

        public System.Windows.Forms.ComboBox Control { get; }

        internal override System.Windows.Forms.Control EditControl { get { return Control; } }
    }
}
