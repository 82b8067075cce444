namespace torneTec.PlatformManagement.BasicControls.Converters
{
	using System;
	using System.Windows.Data;
	using System.Windows;
	
	/// <summary>
	/// Known parameters always return a Visibility and fall back to Collapsed on bad input. Only an
	/// unknown parameter gives UnsetValue.
	/// </summary>
	public sealed class MultiObjectToVisibilityConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (object.Equals("Archive", parameter))
			{
				Visibility visibility = Visibility.Collapsed;

				// Archive Version Info StackPanel in InstalledTab
				if (values != null && values.Length == 3)
				{
					try
					{
						object item = values[0];
						string value = values[1] as string;
						// A non-bool or null third value throws, is caught, and leaves Collapsed.
						bool isExpanded = (bool)values[2];

						// Visible only while there is neither an item nor a value and the panel is
						// expanded.
						if ((item == null && string.IsNullOrEmpty(value)) && isExpanded)
						{
							// visible if item, value are null and isExpanded
							visibility = Visibility.Visible;
						}
					}
					catch (Exception)
					{
						/*	Exception if at the end of sequence the panes are removed	*/
					}
				}
				return visibility;
			}
			else if(object.Equals("SubProgress", parameter))
			{
				Visibility visibility = Visibility.Collapsed;

				if (values != null && values.Length == 5)
				{
					try
					{
						bool success = (bool)values[0];
						bool inTransaction = (bool)values[1];
						// values[2..4] must be boxed doubles. A boxed int throws and leaves
						// Collapsed. The range is inclusive, so min 0, max 100 and value 100 is
						// Visible.
						double value = (double)values[2];
						double min = (double)values[3];
						double max = (double)values[4];

						if (success && ! inTransaction && value >= min && value <= max)
						{
							// visible if success, not in transaction and value within range
							visibility = Visibility.Visible;
						}
					}
					catch (Exception)
					{
						/*	Exception if at the end of sequence the panes are removed	*/
					}
				}
				return visibility;
			}
			else
			{
				return DependencyProperty.UnsetValue;
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
