/*
 * Negates a bound bool in both WPF binding directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace torneTec.InstallationManager.Licensing.Misc
{
    public class BooleanInverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null gives false, not true; a non-bool value throws on the cast.
            return value != null && !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Mirrors Convert, so two-way bindings round-trip.
            return value != null && !(bool)value;
        }
    }
}
