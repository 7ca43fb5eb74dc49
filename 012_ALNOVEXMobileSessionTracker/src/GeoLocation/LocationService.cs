using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Prism.AppModel;
using Prism.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ALNOVEX.Mobile.SessionTracker.GeoLocation
{
    /// <summary>
    /// Reads device location and measures it against a facility, with range thresholds taken from
    /// the application store.
    /// </summary>
    public class LocationService : ILocationService
    {
        IPageDialogService _pageDialogService;
        private IApplicationStore _applicationStore;

        readonly IFileLoggerService _fileLoggerService;

        public LocationService(IPageDialogService pageDialogService, IApplicationStore applicationStore, IFileLoggerService fileLoggerService)
        {
            _pageDialogService = pageDialogService;
            _applicationStore = applicationStore;
            _fileLoggerService = fileLoggerService;
        }

        /// <summary>
        /// Returns device info in 3 steps
        /// 1- compares given location with cached one
        /// 2- gets current location
        /// 3- answers to above points
        /// </summary>
        /// <param name="facilityLocation"></param>
        /// <param name="deviceLocation"></param>
        /// <returns></returns>
        public DeviceLocationInfo GetDeviceLocationInfo(Location facilityLocation, Location deviceLocation)
        {
            // Step 1. Comparing given location with cached location
            var distanceFromFacility = GetDeviceDistanceFromFacility(deviceLocation, facilityLocation);

            // Step 2. Getting device current location
            var location = Task.Run(() => GetDeviceLocationAsync()).Result;

            // Step 3. Getting distance from facility
            distanceFromFacility = GetDeviceDistanceFromFacility(location, facilityLocation);

            // Step 4. Getting location validity based on distance from facility
            var validity = GetDeviceLocationValidity(distanceFromFacility);

            // Location is the passed-in device location, while distance and validity come from the
            // freshly fetched one.
            return new DeviceLocationInfo { Location = deviceLocation, Validity = validity, DistanceFromFacility = distanceFromFacility };
        }

        public async Task<Location> GetDeviceLocationAsync()
        {
            Location userLocation = null;

            try
            {
                PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

                if (status != PermissionStatus.Granted)
                    return null;

                // Denied or unknown permission returns null without asking the user; a null
                // location then gets the LOCATION_RANGE_INVALID distance.
                if (status == PermissionStatus.Granted)
                {
                    userLocation = await Geolocation.GetLocationAsync();
                }
            }
            catch (Xamarin.Essentials.FeatureNotSupportedException)
            {
                return null;
            }
            catch (Xamarin.Essentials.PermissionException)
            {
                return null;
            }
            catch (Exception)
            {
                // Unable to get location
                return null;
            }

            return userLocation;
        }

        /// <summary>
        /// Calculates validity based on distance between device and facility
        /// </summary>
        /// <param name="distance"></param>
        /// <returns></returns>
        private byte GetDeviceLocationValidity(double distance)
        {
            // The threshold is compared in the unit the caller passes; the public overload passes
            // meters.
            if (distance <= double.Parse(((System.Collections.Generic.IDictionary<string, object>)_applicationStore.Properties)["LOCATION_RANGE_WITHIN_FACILITY"].ToString()))
                return (int)Validity.Verified;

            else if (distance > double.Parse(((System.Collections.Generic.IDictionary<string, object>)_applicationStore.Properties)["LOCATION_RANGE_WITHIN_FACILITY"].ToString()))
                return (int)Validity.NotVerified;

            else
                return (int)Validity.Unknown;
        }

        /// <summary>
        /// Calculates distance between device current and given locations
        /// </summary>
        /// <param name="userLocation"></param>
        /// <param name="facilityLocation"></param>
        /// <returns></returns>
        private double GetDeviceDistanceFromFacility(Location userLocation, Location facilityLocation)
        {
            if (userLocation == null || facilityLocation == null)
                return double.Parse(((System.Collections.Generic.IDictionary<string, object>)_applicationStore.Properties)["LOCATION_RANGE_INVALID"].ToString());

            // Meters, like the other methods in this class.
            return Location.CalculateDistance(userLocation, facilityLocation, DistanceUnits.Kilometers) * 1000;
        }

        /// <summary>
        /// Calculates device location validity
        /// </summary>
        /// <param name="deviceLat">Device latitude</param>
        /// <param name="deviceLong"></param>
        /// <param name="facilityLat"></param>
        /// <param name="facilityLong"></param>
        /// <returns></returns>
        public byte GetDeviceLocationValidity(double deviceLat, double deviceLong, double facilityLat, double facilityLong)
        {
            // Kilometers times 1000 gives meters; for example 0.05 km becomes 50 m before it is
            // compared with the facility range.
            var distanceFromFacility = Location.CalculateDistance(facilityLat, facilityLong, deviceLat, deviceLong, DistanceUnits.Kilometers);

            var result = GetDeviceLocationValidity(distanceFromFacility * 1000);

            _fileLoggerService.Info("Distance from Facility = {0}. LocationValidity result = {1}", (distanceFromFacility * 1000), result);

            return result;
        }

        /// <summary>
        /// Returns distance between device and facility in meters
        /// </summary>
        /// <param name="session"></param>
        /// <param name="facilityInfo"></param>
        /// <returns></returns>
        public double GetDistanceFromFacility(ActiveSession session, FacilityInfo facilityInfo)
        {
            _fileLoggerService.Info("Calculating distance between device and facility LAT/LONG device {0}/{1}. Facility {2}/{3}", session.Latitude, session.Longitude, facilityInfo.Latitude, facilityInfo.Longitude);
            var distanceFromFacility = Location.CalculateDistance(session.Latitude, session.Longitude, facilityInfo.Latitude, facilityInfo.Longitude, DistanceUnits.Kilometers) * 1000;
            _fileLoggerService.Info("Distance: {0}", distanceFromFacility);

            return distanceFromFacility;
        }
    }
}
