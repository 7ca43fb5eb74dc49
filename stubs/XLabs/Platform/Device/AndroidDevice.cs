// Stand-in for XLabs' AndroidDevice: the device names the app reports. The values are fixed
// here and settable by the device.
namespace XLabs.Platform.Device
{
    public class AndroidDevice
    {
        public static AndroidDevice CurrentDevice { get; } = new AndroidDevice();

        public string Name { get; set; } = "Android";

        public string FirmwareVersion { get; set; } = "10";

        public string HardwareVersion { get; set; } = "StandInDevice";
    }
}
