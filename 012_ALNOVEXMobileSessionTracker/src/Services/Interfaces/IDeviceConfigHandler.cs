/*
 * A contract for location permission and settings: checking state, asking for permission, and
 * opening app or device settings.
 */
namespace ALNOVEX.Mobile.SessionTracker.Services.Interfaces
{
    public interface IDeviceConfigHandler
    {
        void RequestLocationPermission();

        bool GoToAppSettings();

        bool GoToDeviceLocationSettings();

        bool IsLocationEnabled();

        bool IsLocationPermissionGranted();

        bool IsLocationPermissionDenied();
    }
}
