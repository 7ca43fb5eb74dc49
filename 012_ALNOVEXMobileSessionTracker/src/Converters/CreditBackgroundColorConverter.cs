/*
 * Maps a credit status string to a background colour hex string and back; only the exact,
 * case-sensitive text "Goal Met" gives green.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracker.Converters
{
    public class CreditBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((string)value).Equals("Goal Met") ? "#45A56A" : "#FFFFFF";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the green hex gives "Goal Met" back; white or any other colour gives an empty
            // string.
            return ((string)value).Equals("#45A56A") ? "Goal Met" : "";
        }
    }
}
