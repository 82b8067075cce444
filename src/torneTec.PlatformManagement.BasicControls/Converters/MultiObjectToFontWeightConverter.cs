namespace torneTec.PlatformManagement.BasicControls.Converters
{
	using System;
	using System.Windows.Data;
	using System.Windows;
	using System.Collections;

	/// <summary>
	/// Same inputs as MultiObjectToFontStyleConverter. "Archive" expects [item, group] and
	/// "WizardPane" expects [item, list, selected index]. Anything else yields UnsetValue.
	/// </summary>
	public sealed class MultiObjectToFontWeightConverter : IMultiValueConverter
	{
		/// <summary>
		/// Describes a converter for all binding objects to a font weight for Archive Version Info StackPanel. 
		/// See ArchiveInfoHandling DataTemplate in InstalledTab.xaml file.
		/// The font weight will be set to extra black for the recommended archive version item.
		/// A recommended archive version item is an archive version item with the last release. 
		/// If a archive version item with the last release does not exit, no items are set to extra black.
		/// </summary>
		/// <param name="values">An array with different binding object</param>
		/// <param name="targetType">The target type that is not supported by the converter</param>
		/// <param name="parameter">The converter parameter</param>
		/// <param name="culture">The culture</param>
		/// <returns>A font weight</returns>
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (object.Equals(parameter, "Archive"))
			{
				if (values != null && values.Length == 2)
				{
					var archiveVersionItem = values[0] as torneTec.PlatformManagement.BasicControls.Controls.UpdateFirmware.ArchiveVersionItem;
					var collectionViewGroup = values[1] as CollectionViewGroup;

					// A non-ArchiveVersionItem first value or a missing group still yields Normal,
					// so the binding never falls back in this branch.
					if (archiveVersionItem != null && collectionViewGroup != null
						&& collectionViewGroup.Items.Contains(archiveVersionItem))
					{
						// Recommended archive version item is in the same group, set font weight to ExtraBlack
						return FontWeights.ExtraBlack;
					}
					else
					{
						// Recommended archive version item is not in the same group, set font weight to Normal
						return FontWeights.Normal;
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

						// Unboxing requires exactly an int. A null, long or string index throws,
						// is caught below and returns UnsetValue.
						int index = (int)values[2];

						if (item != null && list != null)
						{
							// IndexOf gives -1 for an absent item, and only the first of duplicate
							// entries can match.
							if (index == list.IndexOf(item))
							{
								// Is selected, set font weight to bold
								return FontWeights.Bold;
							}
							else
							{
								// Is not selected, set font weight to normal
								return FontWeights.Normal;
							}
						}
					}
					catch (Exception)
					{
						/*	Exception if at the end of sequence the panes are removed	*/
					}
				}
			}

			// Covers unknown parameters, wrong counts, null item or list, and caught exceptions.
			return DependencyProperty.UnsetValue;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
