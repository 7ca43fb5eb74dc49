/*
 * Turns each reported device position into at most one new session row. The position is first
 * stored as last known; then, under a gate shared by all instances, the latest row, its facility
 * and the range test decide whether the session changes state, and the new row is saved and the
 * group's time read while the gate is still held. Logging, SessionPausedEvent, notifications and
 * the server update follow after release, and the row is saved a second time with its Synced
 * result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ALNOVEX.Mobile.SessionTracker.DataAccess;
using ALNOVEX.Mobile.SessionTracker.GeoLocation;
using ALNOVEX.Mobile.SessionTracker.Helpers;
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracker.Models.Events;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using Prism.Events;

namespace ALNOVEX.Mobile.SessionTracker.Services
{
    /// <summary>
    /// Keeps each reported position as the last known one and, during a live session, pauses it
    /// when the device leaves LOCATION_RANGE_WITHIN_FACILITY of the facility and resumes it when
    /// the device comes back. A pause made by the user is left to the user.
    /// </summary>
    public class BeaconProcessor : IBeaconProcessor
    {
        /// <summary>
        /// Geofence and location callbacks arrive together; one position is handled at a time.
        /// </summary>
        private static readonly SemaphoreSlim _gate = new SemaphoreSlim(1, 1);

        private readonly ILastKnownLocationService _lastKnownLocationService;
        private readonly IActiveSessionService _activeSessionService;
        private readonly IFacilityInfoService _facilityInfoService;
        private readonly ILocationService _locationService;
        private readonly ISessionHelperService _sessionHelperService;
        private readonly ISessionNotificationsHelper _sessionNotificationsHelper;
        private readonly IRequestHelper _requestHelper;
        private readonly IEventAggregator _eventAggregator;
        private readonly IFileLoggerService _fileLoggerService;

        public BeaconProcessor(ILastKnownLocationService lastKnownLocationService, IActiveSessionService activeSessionService,
            IFacilityInfoService facilityInfoService, ILocationService locationService, ISessionHelperService sessionHelperService,
            ISessionNotificationsHelper sessionNotificationsHelper, IRequestHelper requestHelper, IEventAggregator eventAggregator,
            IFileLoggerService fileLoggerService)
        {
            _lastKnownLocationService = lastKnownLocationService;
            _activeSessionService = activeSessionService;
            _facilityInfoService = facilityInfoService;
            _locationService = locationService;
            _sessionHelperService = sessionHelperService;
            _sessionNotificationsHelper = sessionNotificationsHelper;
            _requestHelper = requestHelper;
            _eventAggregator = eventAggregator;
            _fileLoggerService = fileLoggerService;
        }

        /// <summary>
        /// Returns whether the position is within the facility's range; false when no session is
        /// live or the call was cancelled before it changed anything.
        /// </summary>
        public async Task<bool> ProcessBeacon(double latitude, double longitude, CancellationToken cancellationToken)
        {
            // Stored before the gate and the session checks, so the last known location updates
            // even when no session is live or the call is cancelled.
            _lastKnownLocationService.SetLastKnownLocation(latitude, longitude, DateTime.Now);

            ActiveSession entry;
            FacilityInfo facility;
            bool withinReach;
            double duration;

            // WaitAsync is not given the token, so a cancelled call still waits its turn and then
            // returns false at the check below.
            await _gate.WaitAsync();
            try
            {
                var latest = _activeSessionService.GetLatestSession();
                // Cancellation is checked only here; past this point the call runs to the end,
                // including the server update.
                if (cancellationToken.IsCancellationRequested || !_sessionHelperService.IsSessionValid(latest))
                {
                    return false;
                }

                // Falls back to GetLast when the session's own facility is not found.
                facility = _facilityInfoService.GetFacilityByFacilityId(latest.FacilityId) ?? _facilityInfoService.GetLast();
                if (facility == null)
                {
                    return false;
                }

                // Only WithinReach counts as in range; Unknown and OutOfReach both count as out.
                withinReach = _locationService.GetDeviceLocationValidity(latitude, longitude, facility.Latitude, facility.Longitude)
                    == (byte)DistanceStatus.WithinReach;
                var paused = latest.EntryType == EntryType.WorkoutPaused;

                // A user pause (paused without LocationInvalid) is left alone. Otherwise a row is
                // written only when state and range disagree: for example, latest is WorkoutPaused
                // with LocationInvalid and the device is back in range, so paused == withinReach
                // and an AutoResumed row follows; a running session now out of range gets a
                // WorkoutPaused row.
                if ((paused && !latest.LocationInvalid) || paused != withinReach)
                {
                    return withinReach;
                }

                // LocationInvalid marks the pause as caused by leaving, which is what lets a later
                // return resume it at the check above.
                entry = new ActiveSession
                {
                    SessionGroupId = latest.SessionGroupId,
                    EntryTime = DateTime.Now,
                    EntryType = withinReach ? EntryType.AutoResumed : EntryType.WorkoutPaused,
                    LocationInvalid = !withinReach,
                    Latitude = latitude,
                    Longitude = longitude,
                    FacilityId = latest.FacilityId
                };

                _activeSessionService.SaveActiveSession(entry);
                _sessionHelperService.UpdateSessionGroupById(entry.SessionGroupId);
                // Read while the gate is still held, so no other position can add a row to the
                // group in between; it is in milliseconds, as the conversion below shows.
                duration = _sessionHelperService.GetSessionGroupAccumulatedTime();
            }
            finally
            {
                // Released in finally so an exception or early return inside the try does not
                // leave later positions blocked.
                _gate.Release();
            }

            _fileLoggerService.Info("Session {0} {1} at LAT/LONG {2}/{3}", entry.SessionGroupId, withinReach ? "auto-resumed" : "auto-paused", latitude, longitude);
            // Published after release, so subscribers run without holding the gate.
            _eventAggregator.GetEvent<SessionPausedEvent>().Publish(entry);

            if (withinReach)
            {
                // Pending notifications are cleared first, so the goal-met one sent next is not
                // removed by that clear.
                _sessionNotificationsHelper.CancelAllNotifications();
                _sessionNotificationsHelper.SendGoalMetNotefication(entry.SessionGroupId);
            }
            else
            {
                _sessionNotificationsHelper.SendLeavingGymRangeNotification(entry.SessionGroupId);
                _sessionNotificationsHelper.SendTimeExpiringNotification(entry.SessionGroupId);
            }

            // Uses CancellationToken.None, so the server update runs even if the caller cancels;
            // its result becomes Synced and the row is saved again to keep it.
            entry.Synced = await _requestHelper.UpdateSession(entry, TimeSpan.FromMilliseconds(duration),
                _locationService.GetDistanceFromFacility(entry, facility), "In Progress", CancellationToken.None);
            _activeSessionService.SaveActiveSession(entry);

            return withinReach;
        }
    }
}
