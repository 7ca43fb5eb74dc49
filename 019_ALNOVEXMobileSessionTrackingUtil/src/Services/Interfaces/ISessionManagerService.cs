/*
 * Contract for syncing sessions asynchronously and for clearing tables, which returns a bool.
 */
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces
{
    public interface ISessionManagerService
    {
        Task SyncSessions();

        bool CleanupTables();
    }
}
