using System;
using System.ComponentModel;
using System.Linq;
using System.Globalization;

namespace torneTec.Common.Foundation.FundamentalTypes
{
    /// <summary>
    /// Type converter to convert Bool3 structs to and from other representation types.
    /// </summary>
    public class Bool3Converter : TypeConverter
    {
        /// <summary>
        /// Returns a value indicating whether this converter can convert an object of a given type to a Bool3.
        /// </summary>
        /// <param name="context">The context as ITypeDescriptorContext.</param>
        /// <param name="sourceType">The type to convert as System.Type object.</param>
        /// <returns>Returns true if the type conversion is possible.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if(sourceType == typeof(string))
                return true;

            if(sourceType == typeof(bool))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the given value to a Bool3.
        /// </summary>
        /// <param name="context">The context as ITypeDescriptorContext.</param>
        /// <param name="culture">The CultureInfo object.</param>
        /// <param name="value">The value object.</param>
        /// <returns>Returns the converted value as Bool3.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A string that fails to parse falls through to the base converter, which throws
            // NotSupportedException.
            string s = value as string;
            if(s != null)
            {
                Bool3 b;
                if(Bool3.TryParse(s, out b))
                    return b;
            }
            if(value is bool)
            {
                // Reuses the shared static instances instead of creating new ones.
                return ((bool)value) ? Bool3.True : Bool3.False;
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">The context as ITypeDescriptorContext.</param>
        /// <param name="culture">The CultureInfo object.</param>
        /// <param name="value">The value object.</param>
        /// <param name="destinationType">The type to convert the value to.</param>
        /// <returns>Returns the converted value as object.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Casting value to Bool3 throws InvalidCastException if anything else is passed in.
            if(destinationType == typeof(string))
                return ((Bool3)value).ToString();
            
            // Unknown maps to null, so a round trip through bool? keeps all three states.
            if(destinationType == typeof(bool?))
            {
                Bool3 b = (Bool3)value;
                if(b.IsUnknown)
                    return null;
                else
                    return b.IsTrue;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

    }
}
