/*
 * Checks and requests notification permission on Android through the activity passed to Init,
 * which must run before any other call. A request never shows a system prompt: when notifications
 * are off, it opens the app's notification settings screen. A denial is reported only as
 * notifications being off.
 */
using System.Threading.Tasks;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using Android.App;
using Android.Content;
using Android.Provider;
using AndroidX.Core.App;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Android.UserNotifications
{
    /// <summary>
    /// Android IUserNotificationPermissions: notifications are on unless the user turned them off
    /// in the app's notification settings, which is where both requests lead.
    /// </summary>
    public class UserNotificationPermissions : IUserNotificationPermissions
    {
        /// <summary>
        /// Static, so every instance shares one activity, and each Init call replaces it.
        /// </summary>
        private static Activity _activity;

        public static void Init(Activity activity)
        {
            _activity = activity;
        }

        public void GetUserPermissionsToEnableNotificationsOnBoarding()
        {
            GetUserPermissionsToEnableNotifications();
        }

        public void GetUserPermissionsToEnableNotifications()
        {
            if (!IsEnabled())
            {
                OpenSettings();
            }
        }

        public bool IsEnabled()
        {
            return NotificationManagerCompat.From(_activity).AreNotificationsEnabled();
        }

        /// <summary>
        /// Returned as an already completed task; no asynchronous work is done.
        /// </summary>
        public Task<bool> WasPermissionDenied()
        {
            return Task.FromResult(!IsEnabled());
        }

        public void OpenSettings()
        {
            var intent = new Intent(Settings.ActionAppNotificationSettings);
            intent.PutExtra(Settings.ExtraAppPackage, _activity.PackageName);
            // NewTask lets the settings screen start as a task of its own.
            intent.AddFlags(ActivityFlags.NewTask);
            _activity.StartActivity(intent);
        }
    }
}
