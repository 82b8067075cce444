namespace torneTec.PlatformManagement.BasicControls.Converters
{
	using System;
	using System.Windows.Data;
	using System.Windows;

	/// <summary>
	/// Builds the release caption. With "Archive", values are [item, release string]. Other
	/// parameters or counts yield UnsetValue.
	/// </summary>
	public sealed class MultiObjectToStringConverter : IMultiValueConverter
	{
		/// <summary>
		/// Describes a converter for all binding objects to a string for Archive Version Info StackPanel. 
		/// See ArchiveInfoHandling DataTemplate in InstalledTab.xaml file.
		/// The parameter is the converter parameter where the name of the different profiles is define.
		/// For example the 'Archive' builds the profile for the combobox content. 'Release' gets the version number from the item.
		/// If the archive version item is also the recommended release than this release number gets the extra string '(recommended)'
		/// If the release is empty than the string will be '---'
		/// </summary>
		/// <param name="values">An array with different binding object</param>
		/// <param name="targetType">The target type that is not supported by the converter</param>
		/// <param name="parameter">The converter parameter</param>
		/// <param name="culture">The culture</param>
		/// <returns>A string</returns>		
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (object.Equals(parameter, "Archive"))
			{
				// Archive Info combobox in InstalledTab
				if (values != null && values.Length == 2)
				{
					var archiveVersionItem = values[0] as torneTec.PlatformManagement.BasicControls.Controls.UpdateFirmware.ArchiveVersionItem;
					var valueAsString = values[1] as string;

					// A null, empty or non-string second value gives "---" regardless of the item.
					if (!string.IsNullOrEmpty(valueAsString))
					{
						// The comparison ignores case under the current culture. The caption
						// repeats the bound string, not the item's Release, so item "b" with value
						// "B" gives "Release B (recommended)".
						if (archiveVersionItem != null && string.Equals(archiveVersionItem.Release, valueAsString, StringComparison.CurrentCultureIgnoreCase))
						{
							// archive version item is the recommended release
							return string.Format("Release {0} (recommended)", valueAsString);
						}
						else
						{
							return string.Format("Release {0}", valueAsString);
						}
					}
					else
					{
						return "---";
					}
				}
			}

			return DependencyProperty.UnsetValue;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
