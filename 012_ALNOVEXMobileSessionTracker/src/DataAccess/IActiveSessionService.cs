/*
 * A storage contract for ActiveSession records, which are handled one at a time or as groups that
 * share a group id string.
 */
using ALNOVEX.Mobile.SessionTracker.Models;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.SessionTracker.DataAccess
{
    public interface IActiveSessionService
    {
        /// <summary>
        /// What the int results of save and update mean is left to the implementation.
        /// </summary>
        int SaveActiveSession(ActiveSession activeSession);
        ActiveSession GetLatestSession();
        List<ActiveSession> GetSessionsByGroupId(string groupId);
        int UpdateSession(ActiveSession session);
        List<ActiveSession> GetAllSessions();
        void DeleteSession(ActiveSession session);
        void DeleteSessionGroup(string sessionGroupId);
        void DeleteAllSessions();
    }
}
