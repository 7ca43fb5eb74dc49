using System;
using System.Globalization;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Extensions
{
    public static class DateExtensions
    {
        /// <summary>
        /// '/' and ':' become the current culture's separators. Parse reads month-first text
        /// with the invariant culture and throws on unparseable text.
        /// </summary>
        private const string US_DATETIME_FORMAT = "MM/dd/yyyy HH:mm:ss";
        public static string ToUSFormat(this DateTime date) => date.ToString(US_DATETIME_FORMAT);

        public static string ToUSFormat(this string date) => DateTime.Parse(date, CultureInfo.InvariantCulture).ToString(US_DATETIME_FORMAT);
    }
}
