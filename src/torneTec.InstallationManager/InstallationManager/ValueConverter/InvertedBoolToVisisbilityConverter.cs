/*
 * Maps a bool to Visibility inversely: true collapses the element, while false or any input that
 * is not a bool shows it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace torneTec.InstallationManager.ValueConverter
{
    public class InvertedBoolToVisisbilityConverter : IValueConverter
    {
        #region Constructors

        public InvertedBoolToVisisbilityConverter()
        {
        }

        #endregion

        #region IValueConverter Members

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                bool bValue = (bool)value;

                return bValue ? Visibility.Collapsed : Visibility.Visible;
            }

            // Null or any value that is not a bool leaves the element visible.
            return Visibility.Visible;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value is Visibility)
            {
                // Hidden and Collapsed both map back to true; only Visible gives false.
                return (Visibility)value != Visibility.Visible;
            }

            // Input that is not a Visibility is treated as hidden and gives true.
            return true;
        }

        #endregion
    }
}
