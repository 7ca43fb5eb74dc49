/*
 * Chooses the status bar row height from the device model name and the platform.
 */
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.ValueConverters
{
    public class StatusBarRowHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var modelName = value == null ? string.Empty : value.ToString();
            var deviceInfoHasNotch = new DeviceInfo() { ModelName = modelName }.HasNotch();

            // The notch check comes first, so a notch model name gives 44 even on Android.
            // Otherwise Android gets 0 and every other platform gets 20.
            if (deviceInfoHasNotch)
            {
                return new GridLength(44, GridUnitType.Absolute);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                return new GridLength(0, GridUnitType.Absolute);
            }

            return new GridLength(20, GridUnitType.Absolute);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
