/*
 * Maps a device model name to the height of the bottom bar row: 39 units when the model has a
 * notch, otherwise 0.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;

namespace ALNOVEX.MobileTemplate.ValueConverters
{
    public class BottomBarRowHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value becomes an empty model name, so the notch check always gets a string.
            var modelName = value == null ? string.Empty : value.ToString();
            var deviceInfoHasNotch = new DeviceInfo() { ModelName = modelName }.HasNotch();
            return deviceInfoHasNotch ? new GridLength(39, GridUnitType.Absolute) : new GridLength(0, GridUnitType.Absolute);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
