namespace torneTec.PlatformManagement.BasicControls.Converters
{
	using System;
	using System.Windows.Data;
	using System.Windows;
	using System.Collections;

	/// <summary>
	/// With parameter "Archive", values must be [item, group]. With "WizardPane", they must be
	/// [item, list, selected index]. Any other parameter or count yields UnsetValue.
	/// </summary>
	public sealed class MultiObjectToFontStyleConverter : IMultiValueConverter
	{
		/// <summary>
		/// Describes a converter for all binding objects to a font style for Archive Version Info StackPanel. See ArchiveInfoHandling DataTemplate in InstalledTab.xaml file.
		/// The font style will be set to italic for the recommended archive version item. A recommended archive version item is an archive version item with the last release.
		/// If a archive version item with the last release does not exit, no items are set to italic.
		/// </summary>
		/// <param name="values">An array with different binding object</param>
		/// <param name="targetType">The target type that is not supported by the converter</param>
		/// <param name="parameter">The converter parameter</param>
		/// <param name="culture">The culture</param>
		/// <returns>A font style</returns>
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (object.Equals(parameter, "Archive"))
			{
				if (values != null && values.Length == 2)
				{
					var archiveVersionItem = values[0] as torneTec.PlatformManagement.BasicControls.Controls.UpdateFirmware.ArchiveVersionItem;
					var collectionViewGroup = values[1] as CollectionViewGroup;

					// Only membership in the group decides. A value that is not an
					// ArchiveVersionItem, or a missing group, gives Normal rather than UnsetValue.
					if (archiveVersionItem != null && collectionViewGroup != null
						&& collectionViewGroup.Items.Contains(archiveVersionItem))
					{
						// Recommended archive version item is in the same group, set font style to Italic
						return FontStyles.Italic;
					}
					else
					{
						// Recommended archive version item is not in the same group, set font style to Normal
						return FontStyles.Normal;
					}
				}
			}

			else if (object.Equals(parameter, "WizardPane"))
			{
				if (values != null && values.Length == 3)
				{
					try
					{
						object item = values[0];
						IList list = values[1] as IList;

						// values[2] must be a boxed int. Null or any other type throws here, is
						// caught below and ends in UnsetValue.
						int index = (int)values[2];

						if (item != null && list != null)
						{
							// IndexOf returns the first match, so with duplicate entries only the
							// first one counts as selected.
							if (index == list.IndexOf(item))
							{
								// Is selected, set font style to Italic
								return FontStyles.Italic;
							}
							else
							{
								// Is not selected, set font style to Normal
								return FontStyles.Normal;
							}
						}
					}
					catch (Exception)
					{
						/*	Exception if at the end of sequence the panes are removed	*/
					}
				}
			}

			// Reached for an unknown parameter, a wrong count, a null item or list, or a caught
			// exception.
			return DependencyProperty.UnsetValue;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
