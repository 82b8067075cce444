using System;
using System.Globalization;
using System.Windows.Data;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    /// <summary>
    /// The indent of a row in the main column: 16 pixels a level.
    /// </summary>
    public class LevelIndentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is uint level ? level * 16.0 : 0.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
