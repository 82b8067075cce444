/*
 * Formats numbers for format strings that start with S. Values whose decimal exponent falls
 * outside a window are written in exponent notation grouped by powers of three, and the rest in
 * fixed-point form. Every other format is handed to the base provider. GetFormat returns this
 * object for any requested type, so it serves as its own ICustomFormatter.
 */
using System;
using System.Text;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    public class ScientificFormatProvider : IFormatProvider,
    ICustomFormatter
    {
        private IFormatProvider baseFormatProvider;

        /// <summary>
        /// Exponents from 0 up to this value minus one stay in fixed-point form: with the default
        /// 4, 1234 (e = 3) stays plain and 12345 (e = 4) switches to exponent form.
        /// </summary>
        public int NumberOfUnchangedPositiveDigits { get; set; }

        public int NumberOfUnchangedNegativeDigits { get; set; }

        public ScientificFormatProvider(IFormatProvider baseFormatProvider)
        {
            NumberOfUnchangedPositiveDigits = 4;
            NumberOfUnchangedNegativeDigits = 4;
            this.baseFormatProvider = baseFormatProvider;
        }

        public object GetFormat(Type formatType)
        {
            return this;
        }
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {

            if (format != null && format.StartsWith("S"))
            {
                if (arg is IConvertible)
                {
                    double d = ((IConvertible)arg).ToDouble(baseFormatProvider);

                    int e = (int)Math.Floor(Math.Log10(Math.Abs(d)));

                    var lastDigitFormat = format.Substring(1);

                    if (e < -NumberOfUnchangedNegativeDigits || e >= NumberOfUnchangedPositiveDigits)
                    {
                        var maxDigitsOnExponent = 3;
                        // rD is e modulo 3 made non-negative, e.g. e = -5 gives -2, which becomes
                        // 1; it picks one to three integer placeholders before the decimal point.
                        var rD = (e % maxDigitsOnExponent);

                        if (rD < 0)
                        {
                            rD = rD + maxDigitsOnExponent;
                        }

                        var exponentFormat = "E+00";
                        // The exponent suffix is dropped for zero and for exponents 0 to 2, which
                        // only reach this branch when the unchanged-digit limits are lowered.
                        if (d == 0 || (e >= 0 && e <= 2))
                        {
                            exponentFormat = "";
                        }

                        string explicitFormat = null;

                        switch (rD)
                        {
                            case 0:
                                explicitFormat = "0." + lastDigitFormat + exponentFormat;
                                break;

                            case 1:
                                explicitFormat = "#0." + lastDigitFormat + exponentFormat;
                                break;

                            case 2:
                                explicitFormat = "##0." + lastDigitFormat + exponentFormat;
                                break;
                        }
                        return d.ToString(explicitFormat, baseFormatProvider);
                    }
                    else
                    {
                        var builder = new StringBuilder();
                        builder.Append("################0.");
                        // Negative exponents add one optional decimal per power, e.g. e = -2 with
                        // S00 gives ################0.##00, so 0.0123 gets four decimal places and
                        // keeps two significant decimals.
                        for (var i = -e; i > 0; i--)
                        {
                            builder.Append("#");
                        }
                        builder.Append(lastDigitFormat);

                        format = builder.ToString();
                        arg = d;
                    }
                }
            }

            //from now on: use normal format

            var formatString = "{0}";
            // Non-S formats, non-IConvertible arguments and the rewritten fixed-point case all end
            // here, formatted through the base provider so this formatter is not re-entered.
            if (format != null)
                formatString = "{0:" + format + "}";

            return String.Format(baseFormatProvider, formatString, arg);
        }
    }

}
