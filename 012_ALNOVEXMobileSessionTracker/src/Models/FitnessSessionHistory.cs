using System;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.SessionTracker.Models
{
    /// <summary>
    /// Sessions of a date range, per day, oldest day first.
    /// </summary>
    public class FitnessSessionHistory
    {
        public Dictionary<DateTime, List<SessionHistoryItem>> SessionHistory { get; set; }
    }

    /// <summary>
    /// One stored session; Duration is "hh:mm:ss".
    /// </summary>
    public class SessionHistoryItem
    {
        public string ReferenceId { get; set; }
        public string FacilityName { get; set; }
        public DateTime StartDate { get; set; }
        public string Duration { get; set; }
    }
}
