/*
 * Gives the close button a right margin that depends on the iPad model name, so the button's
 * offset differs per screen size.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.ValueConverters
{
    public class CloseButtonValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Names must match exactly. For example, "iPad Pro (12.9-inch)" gives a right margin
            // of 195. Any other name, or null, gets an all-zero Thickness.
            switch (value?.ToString())
            {
                case "iPad Air":
                    return new Thickness(0, 0, 130, 0);
                case "iPad Pro (10.5-inch)":
                    return new Thickness(0, 0, 140, 0);
                case "iPad Pro (12.9-inch)":
                    return new Thickness(0, 0, 195, 0);
                case "iPad Pro (9.7-inch)":
                    return new Thickness(0, 0, 135, 0);
                case "iPad Mini":
                    return new Thickness(0, 0, 115, 0);
                case "iPad":
                    return new Thickness(0, 0, 135, 0);
                default:
                    return new Thickness();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
