// Stand-in for SourceGrid's value models (namespace SourceGrid.Cells.Models): turns the text typed
// into a cell back into a value of the cell's type.
using System;
using System.Globalization;

namespace SourceGrid.Cells.Models
{
    public static class ValueModel
    {
        /// <summary>False when the text is no value of the type (the cell keeps its old value).</summary>
        internal static bool TryParse(string text, Type type, out object value)
        {
            value = text;
            if (type == null || type == typeof(string))
                return true;
            try
            {
                value = Convert.ChangeType(text, type, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException)
            {
                return false;
            }
        }
    }
}
