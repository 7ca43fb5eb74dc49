namespace ALNOVEX.Mobile.SessionTracker.Models
{
    /// <summary>
    /// The one kind of session row; the flows once named these values SessionEntry, TrackerStatus,
    /// ManualStatus, Strings.EntryTypes and EntryTypes. Stored as its number.
    /// </summary>
    public enum EntryType
    {
        /// <summary>A session started by the user (SessionEntry.Manual).</summary>
        OpenedByUser = 0,
        /// <summary>A running session picked up again on start; never stored.</summary>
        Restored = 1,
        /// <summary>A pause, by the user (TrackerStatus.USER_REQUESTED) or, with LocationInvalid, on leaving.</summary>
        WorkoutPaused = 2,
        /// <summary>Resumed by the user.</summary>
        WorkoutResumed = 3,
        /// <summary>Resumed on returning to the facility (TrackerStatus.AUTO_RESUMED).</summary>
        AutoResumed = 4,
        /// <summary>The end of a session (ManualStatus.USER_SESSION_ENDED, EntryTypes.ExitEntries).</summary>
        ClosedByUser = 5
    }

    /// <summary>
    /// Location validity as a byte; same values as LocationConstants.DeviceLocationValidity.
    /// </summary>
    public enum Validity
    {
        Unknown = 0,
        Verified = 1,
        NotVerified = 2
    }

    /// <summary>
    /// Distance status as a byte; same values as Validity.
    /// </summary>
    public enum DistanceStatus
    {
        Unknown = 0,
        WithinReach = 1,
        OutOfReach = 2
    }
}
