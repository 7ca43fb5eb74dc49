/*
 * Shared location constants: a site id, a map radius, a three-state code for device position near
 * a facility, and range limits.
 */
namespace ALNOVEX.Mobile.SessionTracker.GeoLocation
{
    public static class LocationConstants
    {
        public const byte SiteID = 22;
        public const double MAP_RADIUS = 403;

        public enum DeviceLocationValidity
        {
            Unavailable = 0,
            WithinFacilityVicinity = 1,
            OutOfFacilityVincinity = 2
        }

        public struct VicinityRange
        {
            public const double WithinFacility = 3000;
            /// <summary>
            /// Being negative, it cannot match any real distance.
            /// </summary>
            public const double InvalidRange = -99;
            public const double MaxRange = 5000;
        }
    }
}
