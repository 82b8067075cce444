/*
 * WPF value converter that negates a bool in both binding directions.
 */
using System;
using System.Windows.Data;

namespace torneTec.InstallationManager.ValueConverter
{
    public class BooleanInverter : IValueConverter
    {
        #region Constructors

        public BooleanInverter()
        {
        }

        #endregion

        #region IValueConverter Members

        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value yields false rather than true, and a value that is not a bool throws on
            // the cast.
            return value != null && (bool)value == false;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Applies the same negation back to the source, so two-way bindings round-trip.
            return value != null && (bool)value == false;
        }

        #endregion
    }
}
