using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace torneTec.InstallationManager.Licensing.Misc
{
    /// <summary>
    /// This converter evaluates enum or bool values.
    /// As parameter the value is needed to compare with the original value.
    /// If the comparison is successful a 'Visible' value will be returned.
    /// </summary>
    public class EnumToVisConverter : IValueConverter
    {
        /// <summary>
        /// Uses Equals, so the parameter must have the same type as the value: for an enum binding,
        /// a string parameter from XAML never matches and gives Collapsed. Null never matches.
        /// </summary>
        public object Convert(object value, [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "targetType")] Type targetType, object parameter, [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "culture")] CultureInfo culture)
        {
            bool result = value != null && value.Equals(parameter);
            return result ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack([SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "value")] object value, [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "targetType")] Type targetType, [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "parameter")] object parameter, [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "culture")] CultureInfo culture)
        {
            // One-way only; nothing is written back to the source.
            return Binding.DoNothing;
        }
    }
}
