using System;
using System.Globalization;
using System.Windows.Data;

namespace torneTec.InstallationManager.Licensing.Misc
{
    /// <summary>
    /// Converts between a bound value and the checked state of a radio button.
    /// </summary>
    public class RadioButtonCheckedConverter : IValueConverter
    {
        public RadioButtonCheckedConverter() { }

        /// <summary>
        /// Determines whether the source value matches the parameter of the radio button.
        /// </summary>
        /// <param name="value">The source data.</param>
        /// <param name="targetType">The target property type.</param>
        /// <param name="parameter">The value represented by the radio button.</param>
        /// <param name="culture">The <seealso cref="System.Globalization.CultureInfo"/> to use in the converter.</param>
        /// <returns>True, if the value equals the parameter, false otherwise.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null source never matches, so no button in the group is checked until the bound
            // value is set; matching uses the value's Equals, so the parameter must be of the same
            // type as the value.
            return value != null && value.Equals(parameter);
        }

        /// <summary>
        /// Restores a source property value from the target property value.
        /// </summary>
        /// <param name="value">The target data.</param>
        /// <param name="targetType">The source property type.</param>
        /// <param name="parameter">An optional parameter.</param>
        /// <param name="culture">The <seealso cref="System.Globalization.CultureInfo"/> to use in the converter.</param>
        /// <returns>The source property value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a checked state (true) writes back; false or null means the button was cleared.
            if (value == null || !value.Equals(true))
            {
                // Returning Binding.DoNothing on uncheck leaves the source unchanged, so the
                // button being cleared never overwrites the value another radio button in the
                // group has just written.
                return Binding.DoNothing;
            }

            // The button's parameter becomes the new source value, so each radio button in a group
            // needs a distinct parameter.
            return parameter;
        }
    }
}
