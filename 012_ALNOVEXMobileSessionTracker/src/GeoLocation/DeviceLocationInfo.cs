using Xamarin.Essentials;

namespace ALNOVEX.Mobile.SessionTracker.GeoLocation
{
    /// <summary>
    /// Represents information about device
    /// </summary>
    public class DeviceLocationInfo
    {
        /// <summary>
        /// Device Location
        /// </summary>
        public Location Location { get; set; }
        /// <summary>
        /// 0 - means that location is unknown
        /// 1 - valid
        /// 2 - should not be allowed
        /// </summary>
        public byte Validity { get; set; }
        /// <summary>
        /// Distance between device and facility
        /// </summary>
        public double DistanceFromFacility { get; set; }
    }
}
