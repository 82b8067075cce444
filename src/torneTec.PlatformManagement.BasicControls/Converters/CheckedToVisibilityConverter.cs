/*
 * Maps the selection state of RecentPlatformConfigurationItemWOL objects to Visibility, choosing
 * the rule by an exact, case-sensitive match on the converter parameter string. The all-item rules
 * read a whole list, the single-item rules read one item, and any other parameter reads the value
 * as a bool. A value that is null, or not of the type a rule reads, yields Collapsed.
 */
namespace torneTec.PlatformManagement.BasicControls.Converters
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Windows;
	using System.Windows.Data;
	using torneTec.PlatformManagement.BasicControls.ViewModels;

	public class CheckedToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (object.Equals(parameter, "CheckedAll"))
			{
				if (value != null)
				{
					var collection = new List<RecentPlatformConfigurationItemWOL>();
					var list = value as System.Collections.IList;
					if (list != null)
					{
						foreach (var listItem in list)
						{
							collection.Add(listItem as RecentPlatformConfigurationItemWOL);
						}
					}

					// An empty or non-list value ends at Collapsed; with three items of which two
					// are selected, All is false and the result is Visible.
					if (collection.Count >= 1)
					{
						if (object.Equals(collection.All(x => x.IsSelected), true))
						{
							return Visibility.Collapsed;
						}
						else
						{
							return Visibility.Visible;
						}
					}
				}
				return Visibility.Collapsed;
			}
			// Checked and DeChecked are opposites for one item: a selected item gives Collapsed
			// here and Visible there.
			if (object.Equals(parameter, "Checked"))
			{
				if (value != null)
				{                    
					var itemWOL = value as RecentPlatformConfigurationItemWOL;
					if (itemWOL != null)
					{                        
						if (object.Equals(itemWOL.IsSelected, true))
						{
							return Visibility.Collapsed;
						}
						else
						{
							return Visibility.Visible;
						}
					}
				}
				return Visibility.Collapsed;
			}
			if (object.Equals(parameter, "DeChecked"))
			{
				if (value != null)
				{
					var itemWOL = value as RecentPlatformConfigurationItemWOL;
					if (itemWOL != null)
					{
						if (object.Equals(itemWOL.IsSelected, true))
						{
							return Visibility.Visible;
						}
						else
						{
							return Visibility.Collapsed;
						}
					}
				}
				return Visibility.Collapsed;
			}
			// DecheckedAll inverts CheckedAll for a non-empty list but, like it, yields Collapsed
			// for an empty one.
			if (object.Equals(parameter, "DecheckedAll"))
			{
				var collection = new List<RecentPlatformConfigurationItemWOL>();
				var list = value as System.Collections.IList;
				if (list != null)
				{
					foreach (var listItem in list)
					{
						collection.Add(listItem as RecentPlatformConfigurationItemWOL);
					}
				}

				if (collection.Count >= 1)
				{	
					if (object.Equals(collection.All(x => x.IsSelected), true))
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
			else
			{
				// Reached by any unmatched parameter, including null: only a boxed true gives
				// Visible.
				if (object.Equals(value, true))
				{
					return Visibility.Visible;
				}
				return Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Only one-way bindings can use this converter, since writing back throws.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
