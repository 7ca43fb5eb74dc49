/*
 * Builds a DeviceInfo snapshot of the current Android device for the shared IDeviceInfoService
 * interface. Fingerprint support counts as biometric only when the hardware is present and at
 * least one fingerprint is enrolled; it is then reported as TouchId, and otherwise as None. The
 * other fields come from Xamarin.Essentials, Xamarin.Forms and XLabs device information.
 */
using Android.App;
using AndroidX.Core.Hardware.Fingerprint;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using ALNOVEX.Mobile.Common.Services.Models.Enums;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;

namespace ALNOVEX.Mobile.Common.Services.Android.Services
{
    public class AndroidDeviceInfoService : IDeviceInfoService
    {
        public DeviceInfo GetDeviceInfo()
        {
            var biometricIdType = EnumBiometricIdType.None;
            var fingerprintManager = FingerprintManagerCompat.From(Application.Context);

            // Hardware alone is not enough: a device with a sensor but no enrolled fingerprint is
            // still reported as None.
            if (fingerprintManager.IsHardwareDetected && fingerprintManager.HasEnrolledFingerprints)
                biometricIdType = EnumBiometricIdType.TouchId;
            else
                biometricIdType = EnumBiometricIdType.None;
            // A Virtual device type means an emulator, which is reported through isSimulator.
            var isSimulator = Xamarin.Essentials.DeviceInfo.DeviceType == Xamarin.Essentials.DeviceType.Virtual;

            return new DeviceInfo
            {
                ModelName = Xamarin.Essentials.DeviceInfo.Model,
                isSimulator = isSimulator,
                Idiom = Xamarin.Forms.Device.Idiom,
                SystemName = XLabs.Platform.Device.AndroidDevice.CurrentDevice.Name,
                SystemVersion = XLabs.Platform.Device.AndroidDevice.CurrentDevice.FirmwareVersion,
                MachineName = XLabs.Platform.Device.AndroidDevice.CurrentDevice.HardwareVersion,
                BiometricIdType = biometricIdType
            };
        }
    }
}
