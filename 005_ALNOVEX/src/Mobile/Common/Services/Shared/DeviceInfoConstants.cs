/*
 * Holds the app property key for device info and a device model name string for iPhone X.
 */
namespace ALNOVEX.Mobile.Common.Services.Shared
{
    public class DeviceInfoConstants
    {
        public const string AppProperty_key_deviceInfo = "common_services_deviceInfoService_app_property_key_device_info";

        public const string DeviceInfo_device_model_iPhoneX = "iPhone X";
    }
}
