/*
 * Schedules and cancels the three session notes through the user notification service. Each note's
 * title, body and id come from settings named by its key plus _TITLE, _BODY and _ID. Due times are
 * worked out by setting the group's summed time, read through the session helper, against the
 * minute settings.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ALNOVEX.Mobile.SessionTracker.DataAccess;
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using Prism.AppModel;

namespace ALNOVEX.Mobile.SessionTracker.Services
{
    /// <summary>
    /// Session notes from the USER_*_NOTE_* settings: the goal note is set for the moment the
    /// group reaches SESSION_TRACKER_THRESHOLD_MINS, the pause note for one minute before the
    /// pause expires, the leaving note at once.
    /// </summary>
    public class SessionNotificationsHelper : ISessionNotificationsHelper
    {
        private readonly IUserNotificationService _userNotificationService;
        private readonly IUserNotificationPermissions _userNotificationPermissions;
        private readonly IActiveSessionService _activeSessionService;
        private readonly ISessionHelperService _sessionHelperService;
        private readonly IApplicationStore _applicationStore;
        private readonly IFileLoggerService _fileLoggerService;

        public SessionNotificationsHelper(IUserNotificationService userNotificationService, IUserNotificationPermissions userNotificationPermissions,
            IActiveSessionService activeSessionService, ISessionHelperService sessionHelperService, IApplicationStore applicationStore,
            IFileLoggerService fileLoggerService)
        {
            _userNotificationService = userNotificationService;
            _userNotificationPermissions = userNotificationPermissions;
            _activeSessionService = activeSessionService;
            _sessionHelperService = sessionHelperService;
            _applicationStore = applicationStore;
            _fileLoggerService = fileLoggerService;
        }

        public void SendGoalMetNotefication(string sessionGroupId)
        {
            // Example: a 45-minute threshold with 30 minutes already counted leaves 15 minutes, so
            // the note is due 15 minutes from now.
            var remaining = Threshold() - TimeSpan.FromMilliseconds(GroupTime(sessionGroupId));
            // A goal that is already met schedules nothing.
            if (remaining <= TimeSpan.Zero)
            {
                return;
            }

            Send("USER_GOAL_MET_NOTE", DateTime.Now + remaining);
        }

        public void SendTimeExpiringNotification(string sessionGroupId)
        {
            var last = _activeSessionService.GetSessionsByGroupId(sessionGroupId).LastOrDefault();
            // When the last row is not a pause, the pause is taken to start now.
            var pauseStart = last?.EntryType == EntryType.WorkoutPaused ? last.EntryTime : DateTime.Now;
            // One minute before the limit: with a 30-minute limit and a pause at 10:00, the note
            // is set for 10:29.
            var noteTime = pauseStart + TimeSpan.FromMinutes(Convert.ToDouble(_applicationStore.Properties["SESSION_TRACKER_MAX_PAUSE_MINS"]) - 1);

            // No goal can be met while paused.
            _userNotificationService.Cancel(NoteId("USER_GOAL_MET_NOTE"));
            // A time already past, such as when the app comes back late, is moved to now.
            Send("USER_PAUSE_EXPIRING_NOTE", noteTime < DateTime.Now ? DateTime.Now : noteTime);
        }

        /// <summary>
        /// Sent only while the goal is not met, as its text says.
        /// </summary>
        public void SendLeavingGymRangeNotification(string sessionGroupId)
        {
            _userNotificationService.Cancel(NoteId("USER_GOAL_MET_NOTE"));
            // The goal note is cancelled either way; the leaving note goes out at once, and only
            // while the counted time is still below the threshold.
            if (TimeSpan.FromMilliseconds(GroupTime(sessionGroupId)) < Threshold())
            {
                Send("USER_LEAVING_VICINITY_NOTE", DateTime.Now);
            }
        }

        public void CancelAllNotifications()
        {
            _userNotificationService.Cancel(NoteId("USER_PAUSE_EXPIRING_NOTE"));
            _userNotificationService.Cancel(NoteId("USER_LEAVING_VICINITY_NOTE"));
            _userNotificationService.Cancel(NoteId("USER_GOAL_MET_NOTE"));
        }

        public Task<bool> WasPermissionDenied()
        {
            return _userNotificationPermissions.WasPermissionDenied();
        }

        /// <summary>
        /// The title, body and channel settings are looked up by key on each call, so a missing
        /// _TITLE or _BODY entry fails here when a note is sent.
        /// </summary>
        private void Send(string note, DateTime noteTime)
        {
            _fileLoggerService.Info("Scheduling notification {0} at {1}", note, noteTime);
            _userNotificationService.Send(
                _applicationStore.Properties[note + "_TITLE"].ToString(),
                _applicationStore.Properties[note + "_BODY"].ToString(),
                true,
                NoteId(note),
                _applicationStore.Properties["ANDROID_CHANNEL_ID"].ToString(),
                noteTime);
        }

        /// <summary>
        /// This is an unboxing cast, so the stored id must be a boxed int; unlike the minute
        /// settings, it goes through no conversion.
        /// </summary>
        private int NoteId(string note) => (int)_applicationStore.Properties[note + "_ID"];

        private TimeSpan Threshold() => TimeSpan.FromMinutes(Convert.ToDouble(_applicationStore.Properties["SESSION_TRACKER_THRESHOLD_MINS"]));

        /// <summary>
        /// Milliseconds, including any stretch still open up to now.
        /// </summary>
        private double GroupTime(string sessionGroupId) =>
            _sessionHelperService.SumSessionTime(_activeSessionService.GetSessionsByGroupId(sessionGroupId));
    }
}
