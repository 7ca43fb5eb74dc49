using System.Threading.Tasks;

namespace ALNOVEX.Mobile.SessionTracker.Services.Interfaces
{
    /// <summary>
    /// Notifications are sent per session group so they can be tied to one workout.
    /// </summary>
    public interface ISessionNotificationsHelper
    {
        void SendGoalMetNotefication(string sessionGroupId);
        void SendTimeExpiringNotification (string sessionGroupId);
        void SendLeavingGymRangeNotification (string sessionGroupId);

        /// <summary>
        /// Use on return of foreground
        /// </summary>
        void CancelAllNotifications();
        /// <summary>
        /// Can return false depending on the platform and permissions set in the phone.
        /// </summary>
        Task<bool> WasPermissionDenied();
    }
}
