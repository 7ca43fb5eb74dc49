/*
 * Declares a location event payload carrying a latitude and a longitude.
 */
namespace ALNOVEX.Mobile.FitApp.OnBoarding.Helpers
{
    public interface ILocationEventArgs
    {
        double lat { get; set; }
        double lng { get; set; }
    }
}
