using System;
using SQLite;

namespace ALNOVEX.Mobile.SessionTracker.Models
{
    /// <summary>
    /// One row of a session: its start, a pause, a resume or its end. Rows of one visit share a
    /// SessionGroupId.
    /// </summary>
    public class ActiveSession
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public string SessionGroupId { get; set; }

        public DateTime EntryTime { get; set; }

        public EntryType EntryType { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public int FacilityId { get; set; }

        public bool Synced { get; set; }

        /// <summary>
        /// True on a pause made because the device left the facility.
        /// </summary>
        public bool LocationInvalid { get; set; }

        /// <summary>
        /// Time counted in the group, in milliseconds, shared by all its rows.
        /// </summary>
        public double Duration { get; set; }

        public override string ToString()
        {
            return $"Id {Id}, group {SessionGroupId}, {EntryType} at {EntryTime}, LAT/LONG {Latitude}/{Longitude}, facility {FacilityId}, synced {Synced}, location invalid {LocationInvalid}";
        }
    }
}
