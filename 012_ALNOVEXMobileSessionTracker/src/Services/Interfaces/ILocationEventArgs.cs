/*
 * Carries a latitude and longitude as mutable lat and lng.
 */
namespace ALNOVEX.Mobile.SessionTracker.Services.Interfaces
{
    public interface ILocationEventArgs
    {
        double lat { get; set; }

        double lng { get; set; }
    }
}
