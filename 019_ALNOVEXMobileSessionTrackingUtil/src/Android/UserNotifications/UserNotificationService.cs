/*
 * Posts local notifications on Android, either now or at a later time, and cancels them.
 * Initialize must run first to fetch the system notification manager, and a channel must exist
 * before notes use its id. A later note waits on a timer and is recorded in _scheduled under its
 * id. When the timer fires, it posts only if the entry still holds that same time, so a Cancel, an
 * immediate Send or a reschedule with the same id all stop the older timer. Tapping a note reopens
 * the current activity with its title.
 */
using System;
using System.Collections.Generic;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using Plugin.CurrentActivity;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Android.UserNotifications
{
    /// <summary>
    /// Android IUserNotificationService: a note opens the running activity with its title in the
    /// "title" extra; a note for later is posted when its time comes unless cancelled first.
    /// </summary>
    public class UserNotificationService : IUserNotificationService
    {
        private static NotificationManager _notificationManager;
        /// <summary>
        /// Pending note times by id, shared by all instances and locked on every access. The timer
        /// callbacks read it too, so those reads are locked as well.
        /// </summary>
        private static readonly Dictionary<int, DateTime> _scheduled = new Dictionary<int, DateTime>();

        public static void Initialize()
        {
            _notificationManager = (NotificationManager)global::Android.App.Application.Context.GetSystemService(Context.NotificationService);
        }

        /// <summary>
        /// Channels exist from Android 8 (API 26); before that the channel id is ignored.
        /// </summary>
        public static void CreateNotificationChannel(string channelId, string channelName, string channelDescription, NotificationImportance importance)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }
            var channel = new NotificationChannel(channelId, channelName, importance) { Description = channelDescription };
            _notificationManager.CreateNotificationChannel(channel);
        }

        public void Send(string title, string body, bool hasSound, int noteId, string channelId)
        {
            lock (_scheduled)
            {
                // Dropping any pending entry stops an earlier scheduled note with this id from
                // firing later and replacing this one.
                _scheduled.Remove(noteId);
            }
            Notify(title, body, hasSound, noteId, channelId);
        }

        public void Send(string title, string body, bool hasSound, int noteId, string channelId, DateTime noteTime)
        {
            // Measured against the local clock, and a time now or already past is sent at once.
            // Example: a time 30 seconds ahead waits 30 seconds, while one 5 seconds ago sends
            // immediately.
            var delay = noteTime - DateTime.Now;
            if (delay <= TimeSpan.Zero)
            {
                Send(title, body, hasSound, noteId, channelId);
                return;
            }
            lock (_scheduled)
            {
                // Overwrites any earlier time for this id, which makes the earlier timer stand
                // down when it fires.
                _scheduled[noteId] = noteTime;
            }
            // The Forms timer runs on the main looper, as a Handler post does.
            Xamarin.Forms.Device.StartTimer(delay, () =>
            {
                lock (_scheduled)
                {
                    // Cancelled or sent again for another time since.
                    if (!_scheduled.TryGetValue(noteId, out var time) || time != noteTime)
                    {
                        return false;
                    }
                    _scheduled.Remove(noteId);
                }
                Notify(title, body, hasSound, noteId, channelId);
                // Returning false stops the timer, so each scheduled note fires at most once.
                return false;
            });
        }

        public void Cancel(int noteId)
        {
            lock (_scheduled)
            {
                _scheduled.Remove(noteId);
            }
            // Clears a note already shown, as well as a pending one.
            _notificationManager.Cancel(noteId);
        }

        private void Notify(string title, string body, bool hasSound, int noteId, string channelId)
        {
            var context = global::Android.App.Application.Context;
            // The intent targets the class of whichever activity is current when the note is
            // posted. ClearTop and SingleTop bring an existing instance forward instead of
            // stacking a new one.
            var intent = new Intent(context, CrossCurrentActivity.Current.Activity.GetType());
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra("title", title);
            // Using noteId as the request code keeps each note's pending intent separate.
            // UpdateCurrent refreshes the title extra when an id is reused.
            var pendingIntent = PendingIntent.GetActivity(context, noteId, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            var builder = new NotificationCompat.Builder(context, channelId)
                .SetContentTitle(title)
                .SetContentText(body)
                .SetStyle(new NotificationCompat.BigTextStyle().BigText(body))
                .SetSmallIcon(context.Resources.GetIdentifier("ic_launcher", "mipmap", context.PackageName))
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent)
                .SetPriority(NotificationCompat.PriorityHigh);
            if (hasSound)
            {
                // The default sound is added only when hasSound is set.
                builder.SetDefaults(NotificationCompat.DefaultSound);
            }
            _notificationManager.Notify(noteId, builder.Build());
        }
    }
}
