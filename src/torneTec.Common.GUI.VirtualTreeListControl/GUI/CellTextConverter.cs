using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    /// <summary>
    /// The text of a cell: the value that the cell's column (the <see cref="GridViewColumnInfo"/>
    /// in its presenter's Tag) gives for the row's item; empty before both are bound.
    /// </summary>
    public class CellTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var column = (values[1] as GridViewColumnInfo)?.ColumnInfo;
            return column == null || values[0] == null || values[0] == DependencyProperty.UnsetValue
                ? string.Empty
                : System.Convert.ToString(column.GetValue(values[0]), culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
