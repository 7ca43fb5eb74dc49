using ALNOVEX.Mobile.SessionTracker.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.SessionTracker.Services.Interfaces
{
    /// <summary>
    /// Session rules; durations are in milliseconds.
    /// </summary>
    public interface ISessionHelperService
    {
        /// <summary>
        /// Returns the session duration in milliseconds.
        /// </summary>
        double EndSession(ActiveSession session);
        bool IsSessionValid(ActiveSession session);
        /// <summary>
        /// An empty list sums to zero.
        /// </summary>
        double SumSessionTime(IList<ActiveSession> sessions);
        bool IsSessionPaused(ActiveSession session);
        /// <summary>
        /// Formats a millisecond count as display text.
        /// </summary>
        string GetReadableTime(double milliseconds);
        /// <summary>
        /// Decides from the facility distance whether to pause the session without user action.
        /// </summary>
        bool ShouldSessionBeAutoPaused(ActiveSession session, FacilityInfo facilityInfo);

        bool ShouldSyncSessions();

        /// <summary>
        /// Updates all sessions in a session group to share the 
        /// same duration
        /// </summary>
        void UpdateSessionGroupById(string sessionGroupId);
        /// <summary>
        /// Returns the collection of sessions associated with the 
        /// most recent sessionGroupId
        /// </summary>
        List<ActiveSession> GetSessionGroup();
        /// <summary>
        /// Returns the sum of the most recent sessionGroup
        /// </summary>
        double GetSessionGroupAccumulatedTime();

        /// <summary>
        /// Attempts synchronization of sessions out of the mobile databse.
        /// </summary>
        Task SyncSessions();
    }
}
