/*
 * Turns a Base64 string from a binding into an ImageSource; the bytes are decoded once, and each
 * stream request gets a new MemoryStream over them.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using System.IO;

namespace ALNOVEX.Mobile.SessionTracker.Converters
{
    public class Base64ImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
			var imgstring = (string)value;

			// A null string throws ArgumentNullException and malformed Base64 throws
			// FormatException.
			var imgbytes = System.Convert.FromBase64String(imgstring);
            return ImageSource.FromStream(() => new MemoryStream(imgbytes));

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
