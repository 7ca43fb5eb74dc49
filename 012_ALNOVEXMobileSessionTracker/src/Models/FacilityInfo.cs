/*
 * SQLite row for a session's facility; BeaconProcessor finds it by FacilityId and reads its
 * coordinates for the range test.
 */
using SQLite;

namespace ALNOVEX.Mobile.SessionTracker.Models
{
    /// <summary>
    /// The facility a session was started at.
    /// </summary>
    public class FacilityInfo
    {
        /// <summary>
        /// Local key assigned by SQLite on insert, separate from FacilityId.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string DocId { get; set; }

        public int FacilityId { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string Name { get; set; }

        public string PhoneNumber { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string Zip { get; set; }

        public string ImageUrl { get; set; }
    }
}
