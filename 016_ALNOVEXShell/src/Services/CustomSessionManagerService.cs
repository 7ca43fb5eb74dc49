/*
 * Pushes locally stored session entries to the server in groups and deletes each group once it is
 * fully reported. SyncSessions reads every entry and handles each run of entries sharing a
 * SessionGroupId. If a group has no ClosedByUser entry at its end, it gets a closing entry stamped
 * now. Its total time is summed and passed with its first and last entries to
 * SyncCurrentAndLastSession. That method saves the first entry, then updates the last one, and
 * records success in each entry's Synced flag. A failed step leaves the group stored for a later
 * run.
 */
using ALNOVEX.Mobile.SessionTracker.DataAccess;
using ALNOVEX.Mobile.SessionTracker.Helpers;
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using Prism.Logging;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System;
using System.Threading;
using Acr.UserDialogs;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using Microsoft.AppCenter.Crashes;
using ALNOVEX.Mobile.SessionTracker.GeoLocation;


namespace ALNOVEX.Shell.Services
{
    /// <summary>
    /// An implementation of <see cref="ISessionManagerService"/>
    /// </summary>
    public class CustomSessionManagerService : ISessionManagerService
    {
        /// <summary>
        /// Local store of session entries: read in SyncSessions, rewritten when an entry's Synced
        /// flag turns true, and deleted by group or entirely.
        /// </summary>
        private readonly IActiveSessionService _activeSessionService;
        /// <summary>
        /// Looks up a facility by id for the distance and save request, and is emptied by
        /// CleanupTables.
        /// </summary>
        private readonly IFacilityInfoService _facilityInfoService;
        private readonly ISessionHelperService _sessionHelperService;
        /// <summary>
        /// Sends the save and update requests; their boolean results become the entries' Synced
        /// flags.
        /// </summary>
        private readonly IRequestHelper _requestHelper;
        private readonly ILocationService _locationService;

        private readonly IFileLoggerService _fileLoggerService;
        

        private List<ActiveSession> sessions { get; set; }
        private List<string> groupIdList { get; set; }

        public CustomSessionManagerService(IActiveSessionService activeSessionService, IFacilityInfoService facilityInfoService, ISessionHelperService sessionHelperService, IRequestHelper requestHelper, ILocationService locationService, IFileLoggerService fileLoggerService)
        {
            _activeSessionService = activeSessionService;
            _facilityInfoService = facilityInfoService;
            _sessionHelperService = sessionHelperService;
            _requestHelper = requestHelper;
            _locationService = locationService;
            _fileLoggerService = fileLoggerService;
        }

        /// <summary>
        /// A Method to Cleanup Tables
        /// </summary>
        public bool CleanupTables()
        {
            // Session entries are cleared before the facility table. The result is true whenever
            // both calls return, so it reports no failure of its own.
            _activeSessionService.DeleteAllSessions();
            _facilityInfoService.CleanupTable();
            return true;
        }

        public async Task SyncSessions()
        {
            _fileLoggerService.Info("Sync Process started");
            // The entries come back in the store's order, and that order decides which entry
            // counts as first and last in each group.
            List<ActiveSession> sessions = _activeSessionService.GetAllSessions();
            // Starts empty so that the first entry opens a group, unless its own group id is also
            // empty.
            string groupId = "";
            _fileLoggerService.Info($"group size: {sessions.Count.ToString()}");
            // An empty store leaves nothing to send, and the method ends after logging a group
            // size of 0.
            if (!sessions.Any())
            {
                return;
            }
            foreach (ActiveSession session in sessions)
            {
                // Only an entry whose group differs from the one just handled starts a new group.
                // Entries of one group are therefore handled together when they are adjacent, e.g.
                // A1, A2, B1 gives groups A then B.
                if (!session.SessionGroupId.Equals(groupId))
                {
                    groupId = session.SessionGroupId;
                    List<ActiveSession> currentSessions = sessions.Where(row => session.SessionGroupId == row.SessionGroupId).ToList();
                    ActiveSession firstSession = currentSessions.First();
                    ActiveSession lastSession = currentSessions.Last();

                    // A group not yet ended by the user gets a closing entry built now. It copies
                    // the group, facility and coordinates of the last stored entry, so the
                    // reported session runs up to this sync.
                    if (!lastSession.EntryType.Equals(EntryType.ClosedByUser))
                    {
                        _fileLoggerService.Info("last session not of type end");
                        lastSession = new ActiveSession
                        {
                            SessionGroupId = lastSession.SessionGroupId,
                            EntryType = EntryType.ClosedByUser,
                            EntryTime = DateTime.Now,
                            FacilityId = lastSession.FacilityId,
                            Latitude = lastSession.Latitude,
                            Longitude = lastSession.Longitude,
                        };

                        // Appended before summing so the added closing entry counts in the total
                        // time. The added entry exists only in memory until its update succeeds.
                        currentSessions.Add(lastSession);
                    }
                    // The sum is later passed to TimeSpan.FromMilliseconds, so it is taken as
                    // milliseconds.
                    double sessionTime = _sessionHelperService.SumSessionTime(currentSessions);
                    await SyncCurrentAndLastSession(firstSession, lastSession, sessionTime);
                    _fileLoggerService.Info($"will delete session group: {firstSession.Synced && lastSession.Synced}");
                    // Both flags must be true. Otherwise the group stays stored and the next
                    // SyncSessions call retries only the step still missing.
                    if (firstSession.Synced && lastSession.Synced)
                    {
                        _activeSessionService.DeleteSessionGroup(groupId);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the group's opening entry, then updates the closing entry with the duration. The
        /// update runs only after the opening entry is synced, so the server never receives an
        /// update for a session it has not saved. Both requests send the same distance and a fixed
        /// "Logged Out" label.
        /// </summary>
        public async Task SyncCurrentAndLastSession(ActiveSession firstSession, ActiveSession lastSession, double sessionTime)
        {
            // Distance is measured from the last entry's position to the facility with that
            // entry's FacilityId. The first entry's own facility is not consulted.
            double distance = _locationService.GetDistanceFromFacility(lastSession, _facilityInfoService.GetFacilityByFacilityId(lastSession.FacilityId));
            if (!firstSession.Synced)
            {
                // Only an opening entry of type OpenedByUser is sent. Any other type leaves Synced
                // false, which also blocks the update below.
                if (firstSession.EntryType.Equals(EntryType.OpenedByUser))
                {
                    firstSession.Synced = await _requestHelper.SaveSession(firstSession, _facilityInfoService.GetFacilityByFacilityId(lastSession.FacilityId), distance, "Logged Out", new CancellationTokenSource().Token);
                    _fileLoggerService.Info($"1st session synced? : {firstSession.Synced.ToString()}");
                    if (firstSession.Synced)
                    {
                        // Storing the flag lets a later run skip SaveSession and retry only the
                        // update.
                        _activeSessionService.SaveActiveSession(firstSession);
                    }
                }
            }
            if (!lastSession.Synced && firstSession.Synced)
            {
                // Each token comes from a new source that nothing cancels, so these requests
                // cannot be cancelled from here.
                lastSession.Synced = await _requestHelper.UpdateSession(lastSession, TimeSpan.FromMilliseconds(sessionTime), distance, "Logged Out", new CancellationTokenSource().Token);
                _fileLoggerService.Info($"last session synced: {lastSession.Synced.ToString()}");
                if (lastSession.Synced)
                {
                    // Saving an added closing entry is the first time it reaches the store.
                    _activeSessionService.SaveActiveSession(lastSession);
                }
            }
        }
    }
}
