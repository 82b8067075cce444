/*
 * Picks a Visibility by an exact match on the converter parameter, with each named parameter
 * reading the value differently: as a string, as a collection of RecentPlatformConfigurationItem,
 * or as a bool. Any other parameter shows the element when the value is a non-empty string. A
 * value of the wrong type yields Collapsed.
 */
namespace torneTec.PlatformManagement.BasicControls.Converters
{
	using System;
	using System.Collections;
	using System.Windows.Data;
	using System.Windows;
	using System.Linq;
	using System.Collections.Generic;

	public sealed class StringToVisibilityConverter : IValueConverter
	{
		/// <summary>
		/// Converts a string to a visibility state
		/// </summary>
		/// <param name="value">An object with different types</param>
		/// <param name="targetType">The target type that is not supported by the converter</param>
		/// <param name="parameter">The converter parameter</param>
		/// <param name="culture">The culture</param>
		/// <returns>The visibility</returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (object.Equals(parameter, "Multiprocessor"))
			{
				var parameterAsString = value as string;

				// Visible only when the bound string is itself Multiprocessor; a non-string value
				// becomes null and compares unequal.
				if (object.Equals(parameter, parameterAsString))
				{
					return Visibility.Visible;
				}
				else
				{
					return Visibility.Collapsed;
				}
			}

			else  if (object.Equals(parameter, "SCALEXIO"))
			{

				var platformConfigs = value as IEnumerable<torneTec.PlatformManagement.BasicControls.ViewModels.RecentPlatformConfigurationItem>;

				if (platformConfigs != null)
				{
					// An item counts when its DSNumber differs from the RTPC identifier resource
					// and its source platform type is SCALEXIO; one such item is enough.
					var scalexio = platformConfigs.Any(x => ! x.DSNumber.Equals(torneTec.PlatformManagement.BasicControls.Properties.Resources.Identifier_DSNumber_RTPC) && x.SourceItem.PlatformType.Equals("SCALEXIO"));
		
					if (scalexio)
					{
						return Visibility.Visible;
					}					
				}

				return Visibility.Collapsed;
			}

			else if (object.Equals(parameter, "WakeOnLanForAllChecked"))
			{

				var platformConfigs = value as IEnumerable<torneTec.PlatformManagement.BasicControls.ViewModels.RecentPlatformConfigurationItem>;
				if (platformConfigs != null)
				{

					var scalexp = platformConfigs.Where(x => ! x.DSNumber.Equals(torneTec.PlatformManagement.BasicControls.Properties.Resources.Identifier_DSNumber_RTPC) && x.SourceItem.PlatformType.Equals("SCALEXIO"));
					// Needs at least two counted items, so a list with exactly one gives Collapsed
					// here but Visible under SCALEXIO.
					if (scalexp.Count()  > 1)
					{
						return Visibility.Visible;
					}
				}
				return Visibility.Collapsed;
			}

			else if (object.Equals(parameter, "WakeOnLan"))
			{

				// true or false
				if (value is bool)
				{
					// A null or non-bool value skips this and falls through to Collapsed.
					if ((bool)value)
					{
						return Visibility.Visible;
					}
					else
					{
						return Visibility.Collapsed;
					}
				}
				return Visibility.Collapsed;
			}

			// string !null or empty
			return string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;
		}
		
		/// <summary>
		/// Throws on write back, so bindings using this converter must be one-way.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
