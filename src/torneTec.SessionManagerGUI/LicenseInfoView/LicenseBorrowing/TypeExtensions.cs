using System;
using System.Globalization;

namespace torneTec.SessionManagerGUI.LicenseInfoView.LicenseBorrowing.TypeExtensions
{
    internal static class DateTimeExtensions
    {
        /// <summary>
        /// The date as FlexNet writes dates, e.g. "31-dec-2026".
        /// </summary>
        internal static string ShortDate2FlexFormatString(this DateTime date)
        {
            return date.ToString("d-MMM-yyyy", CultureInfo.InvariantCulture).ToLowerInvariant();
        }
    }
}
