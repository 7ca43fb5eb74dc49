/*
 * Turns a bool into TrueColor or FalseColor for a binding, and turns a color back into a bool.
 */
using System;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.Converters
{
    [ValueConversion(typeof(bool), typeof(Color))]
    public class BoolToColorConverter : IValueConverter
    {
        public Color TrueColor { get; set; }

        public Color FalseColor { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxes directly, so null or non-bool input throws.
            return (bool)value ? TrueColor : FalseColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any color other than TrueColor gives false.
            return (Color)value == TrueColor;
        }
    }
}
