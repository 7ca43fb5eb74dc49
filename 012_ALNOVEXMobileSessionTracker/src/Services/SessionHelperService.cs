/*
 * Keeps the rules for a workout session stored as rows that share a SessionGroupId: it sums a
 * group's active time, and it decides whether the latest group is still live, paused or due for an
 * automatic pause. EndSession stores the end row, writes the summed time onto every row of the
 * group and starts a background upload, keeping that task in _endSending. SyncSessions awaits that
 * task before it hands the stored groups to the session manager, so the end row's Synced flag is
 * saved first. The pause limit is read from the application store on each check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ALNOVEX.Mobile.SessionTracker.DataAccess;
using ALNOVEX.Mobile.SessionTracker.GeoLocation;
using ALNOVEX.Mobile.SessionTracker.Helpers;
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using Prism.AppModel;
using Prism.Ioc;

namespace ALNOVEX.Mobile.SessionTracker.Services
{
    /// <summary>
    /// Session rules over the rows of a session group: time counts from a start or resume row to
    /// the next pause or end row, and a still open stretch counts up to now.
    /// </summary>
    public class SessionHelperService : ISessionHelperService
    {
        private readonly IActiveSessionService _activeSessionService;
        private readonly IFacilityInfoService _facilityInfoService;
        private readonly ILocationService _locationService;
        private readonly IRequestHelper _requestHelper;
        private readonly IApplicationStore _applicationStore;
        private readonly IFileLoggerService _fileLoggerService;
        private readonly IContainerProvider _containerProvider;
        /// <summary>
        /// Starts completed, so a SyncSessions call made before any EndSession awaits nothing; each
        /// EndSession replaces it with its own upload.
        /// </summary>
        private Task _endSending = Task.CompletedTask;

        public SessionHelperService(IActiveSessionService activeSessionService, IFacilityInfoService facilityInfoService,
            ILocationService locationService, IRequestHelper requestHelper, IApplicationStore applicationStore,
            IFileLoggerService fileLoggerService, IContainerProvider containerProvider)
        {
            _activeSessionService = activeSessionService;
            _facilityInfoService = facilityInfoService;
            _locationService = locationService;
            _requestHelper = requestHelper;
            _applicationStore = applicationStore;
            _fileLoggerService = fileLoggerService;
            _containerProvider = containerProvider;
        }

        /// <summary>
        /// Stores the end row, gives the group its duration and sends the end to the server in the
        /// background.
        /// </summary>
        public double EndSession(ActiveSession session)
        {
            // Must come before the group is read: once stored, the end row closes the last open
            // stretch, so the duration stops at its time and does not count on to now.
            _activeSessionService.SaveActiveSession(session);
            UpdateSessionGroupById(session.SessionGroupId);
            var duration = SumSessionTime(_activeSessionService.GetSessionsByGroupId(session.SessionGroupId));

            var facility = _facilityInfoService.GetFacilityByFacilityId(session.FacilityId) ?? _facilityInfoService.GetLast();
            var distance = facility == null ? Convert.ToDouble(_applicationStore.Properties["LOCATION_RANGE_INVALID"]) : _locationService.GetDistanceFromFacility(session, facility);
            _fileLoggerService.Info("Session {0} ended. Duration MS: {1}", session.SessionGroupId, duration);

            // Runs off the caller's thread, so the duration returns at once; the server's answer
            // sets Synced and the row is stored again. An exception here is first seen when
            // SyncSessions awaits the task, and it is logged there.
            _endSending = Task.Run(async () =>
            {
                session.Synced = await _requestHelper.UpdateSession(session, TimeSpan.FromMilliseconds(duration), distance, "Session Ended", CancellationToken.None);
                _activeSessionService.SaveActiveSession(session);
            });

            return duration;
        }

        /// <summary>
        /// A session is live until its group has an end row or its pause has lasted
        /// SESSION_TRACKER_MAX_PAUSE_MINS.
        /// </summary>
        public bool IsSessionValid(ActiveSession session)
        {
            var last = GetLastRow(session);
            if (last == null || last.EntryType == EntryType.ClosedByUser)
            {
                return false;
            }

            // A pause stays live only while it is younger than the limit. Example: with
            // SESSION_TRACKER_MAX_PAUSE_MINS at 30 and a pause row at 10:00, the session is valid
            // at 10:29 and not at 10:30.
            return last.EntryType != EntryType.WorkoutPaused ||
                DateTime.Now - last.EntryTime < TimeSpan.FromMinutes(Convert.ToDouble(_applicationStore.Properties["SESSION_TRACKER_MAX_PAUSE_MINS"]));
        }

        /// <summary>
        /// Walks the rows in list order, opening a stretch at an open or resume row and closing it
        /// at a pause or end row. Example: opened 10:00, paused 10:20, resumed 10:30, closed 10:45
        /// gives 20 + 15 minutes = 2,100,000 ms.
        /// </summary>
        public double SumSessionTime(IList<ActiveSession> sessions)
        {
            double total = 0;
            DateTime? start = null;

            foreach (var session in sessions ?? new List<ActiveSession>())
            {
                switch (session.EntryType)
                {
                    case EntryType.OpenedByUser:
                    case EntryType.WorkoutResumed:
                    case EntryType.AutoResumed:
                        // A second start row while a stretch is open keeps the first start, so
                        // repeated resumes don't shorten the count.
                        start = start ?? session.EntryTime;
                        break;
                    case EntryType.WorkoutPaused:
                    case EntryType.ClosedByUser:
                        // A pause or end row with no open stretch adds nothing.
                        if (start != null)
                        {
                            total += (session.EntryTime - start.Value).TotalMilliseconds;
                        }
                        start = null;
                        break;
                }
            }

            if (start != null)
            {
                // A stretch still open at the end counts up to the current time, so the result
                // grows between calls.
                total += (DateTime.Now - start.Value).TotalMilliseconds;
            }

            // Rows out of time order can make the sum negative, so it is clamped to zero; a null
            // list also gives 0.
            return Math.Max(total, 0);
        }

        /// <summary>
        /// True when the group's last row is a pause.
        /// </summary>
        public bool IsSessionPaused(ActiveSession session)
        {
            return GetLastRow(session)?.EntryType == EntryType.WorkoutPaused;
        }

        /// <summary>
        /// Hours are not wrapped at 24 and the remainder is truncated: 90,061,000 ms gives
        /// "25:01:01", and negative input gives "00:00:00".
        /// </summary>
        public string GetReadableTime(double milliseconds)
        {
            var t = TimeSpan.FromMilliseconds(Math.Max(milliseconds, 0));
            return $"{(int)t.TotalHours:00}:{t.Minutes:00}:{t.Seconds:00}";
        }

        /// <summary>
        /// For a paused group: whether the pause was made on leaving. Otherwise: whether the row's
        /// position is out of the facility's range.
        /// </summary>
        public bool ShouldSessionBeAutoPaused(ActiveSession session, FacilityInfo facilityInfo)
        {
            var last = GetLastRow(session);
            if (last == null || facilityInfo == null)
            {
                return false;
            }
            if (last.EntryType == EntryType.WorkoutPaused)
            {
                // A paused group keeps its pause row's out-of-range flag and does not measure
                // again.
                return last.LocationInvalid;
            }

            // Measures the passed row's coordinates, not the last row's; any status other than
            // WithinReach counts as out of range.
            return _locationService.GetDeviceLocationValidity(session.Latitude, session.Longitude, facilityInfo.Latitude, facilityInfo.Longitude)
                != (byte)DistanceStatus.WithinReach;
        }

        /// <summary>
        /// Stored rows are synced only while no session is live, since the sync closes open groups.
        /// </summary>
        public bool ShouldSyncSessions()
        {
            var latest = _activeSessionService.GetLatestSession();
            return latest != null && !IsSessionValid(latest);
        }

        /// <summary>
        /// Sums the group once and writes that same millisecond value onto each row, with an open
        /// stretch counted up to the moment of the call.
        /// </summary>
        public void UpdateSessionGroupById(string sessionGroupId)
        {
            var group = _activeSessionService.GetSessionsByGroupId(sessionGroupId);
            var duration = SumSessionTime(group);
            foreach (var row in group)
            {
                row.Duration = duration;
                _activeSessionService.UpdateSession(row);
            }
        }

        public List<ActiveSession> GetSessionGroup()
        {
            var latest = _activeSessionService.GetLatestSession();
            return latest == null ? new List<ActiveSession>() : _activeSessionService.GetSessionsByGroupId(latest.SessionGroupId);
        }

        public double GetSessionGroupAccumulatedTime()
        {
            return SumSessionTime(GetSessionGroup());
        }

        /// <summary>
        /// Hands the stored groups to the app's session manager, which uploads and then removes them.
        /// </summary>
        public async Task SyncSessions()
        {
            if (!ShouldSyncSessions())
            {
                return;
            }

            try
            {
                // Waits for the latest end upload so its Synced flag is stored before the groups
                // go up; a failure from it falls into the catch below.
                await _endSending;
                await _containerProvider.Resolve<ISessionManagerService>().SyncSessions();
            }
            catch (Exception ex)
            {
                // Only the message is logged and the exception is swallowed, so a failed sync
                // never reaches the caller.
                _fileLoggerService.Error("Session sync failed: {0}", ex.Message);
            }
        }

        private ActiveSession GetLastRow(ActiveSession session)
        {
            if (session == null)
            {
                return null;
            }

            // An empty stored group falls back to the passed row itself.
            return _activeSessionService.GetSessionsByGroupId(session.SessionGroupId).LastOrDefault() ?? session;
        }
    }
}
