using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracker.Converters
{
    /// <summary>
    /// Both directions use the current thread culture rather than the culture argument, so text
    /// written on one device may not parse on another.
    /// </summary>
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var dateTime = (DateTime)value;
            return dateTime.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text that is not (yet) a date, such as an emptied or half-typed field, leaves the
            // source as it is.
            return DateTime.TryParse((string)value, out var dateTime) ? dateTime : Binding.DoNothing;
        }
    }
}
