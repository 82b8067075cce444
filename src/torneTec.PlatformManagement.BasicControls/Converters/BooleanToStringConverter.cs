namespace torneTec.PlatformManagement.BasicControls.Converters
{
	using System;
	using System.Windows.Data;
	using System.Windows;

	/// <summary>
	/// The binding's ConverterParameter wins. The ConverterParameter property is used only when the
	/// binding passes none or an empty one.
	/// </summary>
	public sealed class BooleanToStringConverter : IValueConverter
	{
		private string _converterParameter = string.Empty;

		public string ConverterParameter
		{
			get
			{
				return _converterParameter;
			}
			set
			{
				_converterParameter = value;
			}
		}

		/// <summary>
		/// Describes a converter that converts a bool to a string. E.g. true to Active.
		/// </summary>
		/// <param name="value">The value to convert</param>
		/// <param name="targetType">The type to convert</param>
		/// <param name="parameter">The parameter</param>
		/// <param name="culture">The culture</param>
		/// <returns>A string</returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null)
			{
				string param = parameter as string;

				if (string.IsNullOrEmpty(param))
				{
					param = this.ConverterParameter;
				}

				if (!string.IsNullOrEmpty(param))
				{
					var result = string.Empty;

					// Only "ActiveState" is known. Any other non-empty parameter yields an empty
					// string, not UnsetValue. Only a boxed true gives "Active", so the string
					// "true" gives "Inactive".
					if (param == "ActiveState")
					{
						// Active/Inactive
						result = object.Equals(value, true) ? "Active" : "Inactive";
					}

					return result;
				}
			}

			return DependencyProperty.UnsetValue;
		}

		/// <summary>
		/// Describes a converter that a string to a bool. E.g. Active to true.
		/// </summary>
		/// <param name="value">The value to convert</param>
		/// <param name="targetType">The type to convert</param>
		/// <param name="parameter">The parameter</param>
		/// <param name="culture">The culture</param>
		/// <returns>A boolean</returns>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null)
			{
				// ConvertBack reads only the binding parameter. A converter set up through the
				// ConverterParameter property alone returns UnsetValue here.
				string param = parameter as string;

				if (!string.IsNullOrEmpty(param))
				{
					bool result = false;

					if (param == "ActiveState")
					{
						// The comparison is ordinal and case-sensitive, so "active" maps to false.
						result = object.Equals(value, "Active");
					}

					return result;
				}
			}

			return DependencyProperty.UnsetValue;
		}
	}
}
