using System;
using System.Windows;
using System.Windows.Data;

namespace torneTec.FirmwareManager.Gui.Converters
{
    /// <summary>
    /// Konvertiert den <see cref="FirmwareManagerMode"/> zu einer <see cref="Visibility"/>.
    /// </summary>
    public sealed class ModeToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Konvertiert den <see cref="FirmwareManagerMode"/> zu einer <see cref="Visibility"/>.
        /// </summary>
        /// <param name="value">Eingangswert, der konvertiert werden soll. Dieser muss ein <see cref="FirmwareManagerMode"/>sein.</param>
        /// <param name="targetType">Wert des Zieltyps. Muss <see cref="Visibility"/> sein.</param>
        /// <param name="parameter">Optionaler Parameter. Muss "Update" oder "Repair" sein.</param>
        /// <param name="culture">Wird nicht verwendet</param>
        /// <returns>Die berechnete <see cref="Visibility"/>.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Collapsed is the result for null, for any unknown mode, and for a value that is not
            // a FirmwareManagerMode.
            Visibility result = Visibility.Collapsed;

            // The parameter names the mode in which the element is hidden. With value Update,
            // parameter "Update" gives Collapsed, while "Repair" or no parameter gives Visible.
            // The comparison uses string equality, so case and spelling must match exactly.
            if (Equals(value, FirmwareManagerMode.Update))
            {
                if (Equals(parameter, "Update"))
                {
                    result = Visibility.Collapsed;
                }
                else
                {
                    result = Visibility.Visible;
                }
            }
            else if (Equals(value, FirmwareManagerMode.Repair))
            {
                // This mirrors the Update branch. With value Repair, parameter "Repair" hides the
                // element, and any other parameter shows it.
                if (Equals(parameter, "Repair"))
                {
                    result = Visibility.Collapsed;
                }
                else
                {
                    result = Visibility.Visible;
                }
            }

            return result;
        }

          /// <summary>
          /// Not supported.
          /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
