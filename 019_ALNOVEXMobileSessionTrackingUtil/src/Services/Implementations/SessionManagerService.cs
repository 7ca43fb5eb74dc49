/*
 * Implements ISessionManagerService with fixed results: CleanupTables returns true, and
 * SyncSessions returns an already-completed task.
 */
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using System.Threading.Tasks;
using System.Timers;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services.Implementations
{
    public class SessionManagerService : ISessionManagerService
    {
        public bool CleanupTables()
        {
            return true;
        }

        public Task SyncSessions()
        {
            return Task.CompletedTask;
        }
    }
}
