/*
 * Declares checks for location permission and a way to display the permission prompt.
 */
namespace ALNOVEX.Mobile.FitApp.OnBoarding.Helpers
{
    public interface IMyLocation
    {
        bool IsLocationAllowed();

        void DisplayLocationPermissions();
    }
}
