/*
 * Contract for requesting notification permission, at onboarding or later, checking its state, and
 * opening the settings screen.
 */
using System.Threading.Tasks;
namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces
{
    public interface IUserNotificationPermissions
    {
        void GetUserPermissionsToEnableNotificationsOnBoarding();
        void GetUserPermissionsToEnableNotifications();
        bool IsEnabled();
        Task<bool> WasPermissionDenied();

        void OpenSettings();
    }
}
