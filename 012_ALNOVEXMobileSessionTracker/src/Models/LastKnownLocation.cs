using System;
using SQLite;

namespace ALNOVEX.Mobile.SessionTracker.Models
{
    /// <summary>
    /// The last device position reported during a session.
    /// </summary>
    public class LastKnownLocation
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public DateTime LocationDate { get; set; }
    }
}
