/*
 * Turns whether a bound value is null into a bool, flipped by the converter parameter, so two
 * controls can show in opposite cases.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracker.Converters
{
    public class CreditVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isNull = value == null; 
            // Parameter "label" gives true when the value is null; any other parameter, or none,
            // gives true when it is set.
            return (string)parameter == "label" ? isNull : !isNull;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
