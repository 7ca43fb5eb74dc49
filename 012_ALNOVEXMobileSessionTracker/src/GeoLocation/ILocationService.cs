/*
 * A contract for finding the device's position and comparing it with a facility's: the distance to
 * it and a validity grade.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using ALNOVEX.Mobile.SessionTracker.Models;

namespace ALNOVEX.Mobile.SessionTracker.GeoLocation
{
    /// <summary>
    /// Service class for processing device locations.
    /// </summary>
    public interface ILocationService
    {
        double GetDistanceFromFacility(ActiveSession session, FacilityInfo facilityInfo);

        DeviceLocationInfo GetDeviceLocationInfo(Location facilityLocation, Location deviceLocation);

        Task<Location> GetDeviceLocationAsync();

        /// <summary>
        /// Takes raw coordinates rather than Location objects, and gives a byte code rather than an
        /// enum.
        /// </summary>
        byte GetDeviceLocationValidity(double deviceLat, double deviceLong, double facilityLat, double facilityLong);

    }
}
