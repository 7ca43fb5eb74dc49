/*
 * Builds the world shared by the session tracker tests: a SQLite file in its own temp folder, the
 * tracker's services, recording fakes for notifications and web requests, and the settings the
 * store hands back. The constructor's order matters. The database and fakes come first, then the
 * data services, then the helper, notifier and beacon processor that take them. Only after that is
 * facility 7 seeded and navigation events subscribed. Tests seed sessions with Row, queue
 * GetSessions replies in Replies, and wait for work on other threads with Eventually.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ALNOVEX.Mobile.SessionTracker.DataAccess;
using ALNOVEX.Mobile.SessionTracker.GeoLocation;
using ALNOVEX.Mobile.SessionTracker.Helpers;
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracker.Models.Events;
using ALNOVEX.Mobile.SessionTracker.Services;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracker.ViewModels;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories;
using ALNOVEX.Mobile.SessionTracking.Utilities.Models;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using Prism.AppModel;
using Prism.Events;
using Prism.Services;
using SQLite;

namespace ALNOVEX.Tests.SessionTracker
{
    /// <summary>
    /// The session tracker's own services on a SQLite file in a temp folder, the app's session settings
    /// (as App.RegisterAppSettings sets them) and recording fakes; facility 7 is seeded.
    /// </summary>
    public sealed class SessionWorld : IDisposable
    {
        /// <summary>
        /// FarLat is 0.1 degrees north of the facility, about 11 km away.
        /// </summary>
        public const double FacilityLat = 40.0, FacilityLon = -75.0, FarLat = 40.1;

        readonly string _folder = Path.Combine(Path.GetTempPath(), "alnovex-st-" + Guid.NewGuid().ToString("N"));

        public SessionWorld()
        {
            Directory.CreateDirectory(_folder);
            Db = new SQLiteConnection(Path.Combine(_folder, "sessions.db3"));
            // Only the Properties getter gets an answer: the Settings dictionary, read at call
            // time, so tests can change entries later. Everything else returns null.
            Store = Fake<IApplicationStore>.Create((name, args) => name == "get_Properties" ? Settings : null).Object;
            // UpdateSession always reports success. GetSessions takes the next queued reply, and
            // Queue.Dequeue throws if the test queued none.
            Requests = Fake<IRequestHelper>.Create((name, args) => name == "UpdateSession" ? (object)true : name == "GetSessions" ? Replies.Dequeue() : null);
            var connection = Fake<IDatabaseConnection>.Create((name, args) => Db).Object;
            Active = new ActiveSessionService(connection, Log);
            Facilities = new FacilityInfoService(connection, Log);
            LastKnown = new LastKnownLocationService(connection, Log);
            Location = new LocationService(null, Store, Log);
            Helper = new SessionHelperService(Active, Facilities, Location, Requests.Object, Store, Log, null);
            Notifier = new SessionNotificationsHelper(Notes.Object, Fake<IUserNotificationPermissions>.Create().Object, Active, Helper, Store, Log);
            Beacons = new BeaconProcessor(LastKnown, Active, Facilities, Location, Helper, Notifier, Requests.Object, Events, Log);
            // The facility is saved after the services exist so all of them read it from the
            // shared file.
            Facilities.SaveFacilityInfo(new FacilityInfo { FacilityId = 7, Latitude = FacilityLat, Longitude = FacilityLon, Name = "Gym" });
            // Passing true keeps a strong reference to the lambda so it is not collected. The
            // concurrent queue accepts events published from other threads.
            Events.GetEvent<NavigationEvent>().Subscribe(e => Navigations.Enqueue(e), true);
        }

        public Dictionary<string, object> Settings { get; } = new Dictionary<string, object>
        {
            ["SESSION_TRACKER_THRESHOLD_MINS"] = 30,
            ["SESSION_TRACKER_MAX_PAUSE_MINS"] = 5,
            ["SESSION_TRACKER_MAX_SESSION_MINS"] = 360,
            ["LOCATION_RANGE_WITHIN_FACILITY"] = 403,
            ["LOCATION_RANGE_INVALID"] = -99,
            ["ANDROID_CHANNEL_ID"] = "ashconnect",
            ["USER_LEAVING_VICINITY_NOTE_ID"] = 100,
            ["USER_LEAVING_VICINITY_NOTE_TITLE"] = "Goal Not Met",
            ["USER_LEAVING_VICINITY_NOTE_BODY"] = "You haven't reached your 30 minute goal yet.",
            ["USER_PAUSE_EXPIRING_NOTE_ID"] = 101,
            ["USER_PAUSE_EXPIRING_NOTE_TITLE"] = "Pause Expiring",
            ["USER_PAUSE_EXPIRING_NOTE_BODY"] = "Your paused session is about to expire.",
            ["USER_GOAL_MET_NOTE_ID"] = 102,
            ["USER_GOAL_MET_NOTE_TITLE"] = "Congratulations!",
            ["USER_GOAL_MET_NOTE_BODY"] = "You've just reached your 30 minute goal!",
            ["SESSION_TIMER_NAVIGATION"] = "",
            ["SESSION_HISTORY_PAGE_NAVIGATION"] = "",
            ["SESSION_PAUSED_PAGE"] = "",
            ["SESSION_TRACKING_URL"] = "http://127.0.0.1:9/FitnessSession"
        };

        public SQLiteConnection Db { get; }
        public IApplicationStore Store { get; }
        public IFileLoggerService Log { get; } = Fake<IFileLoggerService>.Create().Object;
        public Fake<IUserNotificationService> Notes { get; } = Fake<IUserNotificationService>.Create();
        public Fake<IRequestHelper> Requests { get; }
        public Queue<RestSharp.IRestResponse> Replies { get; } = new Queue<RestSharp.IRestResponse>();
        public EventAggregator Events { get; } = new EventAggregator();
        public ConcurrentQueue<NativeEventArgs> Navigations { get; } = new ConcurrentQueue<NativeEventArgs>();
        public ActiveSessionService Active { get; }
        public FacilityInfoService Facilities { get; }
        public LastKnownLocationService LastKnown { get; }
        public LocationService Location { get; }
        public SessionHelperService Helper { get; }
        public SessionNotificationsHelper Notifier { get; }
        public BeaconProcessor Beacons { get; }

        /// <summary>Stores a row of the given group (a new group when null) made minutesAgo minutes ago at the facility.</summary>
        public ActiveSession Row(EntryType type, double minutesAgo, string group = null, bool locationInvalid = false)
        {
            // EntryTime is local time minus minutesAgo; for example, 45 gives a row 45 minutes
            // old. Every row sits at facility 7's coordinates.
            var row = new ActiveSession
            {
                SessionGroupId = group, EntryType = type, EntryTime = DateTime.Now.AddMinutes(-minutesAgo), FacilityId = 7,
                Latitude = FacilityLat, Longitude = FacilityLon, LocationInvalid = locationInvalid
            };
            Active.SaveActiveSession(row);
            return row;
        }

        public List<(string Name, object[] Args)> CallsOf<T>(Fake<T> fake, string name)
        {
            // Locks the call list while filtering and copies the matches, so calls recorded later
            // from other threads do not disturb the caller.
            lock (fake.Calls)
                return fake.Calls.Where(c => c.Name == name).ToList();
        }

        /// <summary>Waits up to 10 s for a condition met on another thread (the phone's main loop, a background sync).</summary>
        public static bool Eventually(Func<bool> condition)
        {
            // Polls every 20 ms. It checks once more after the deadline, so a condition met at the
            // very end still counts; it returns false rather than throwing.
            for (var end = DateTime.UtcNow.AddSeconds(10); DateTime.UtcNow < end; Thread.Sleep(20))
                if (condition())
                    return true;
            return condition();
        }

        /// <summary>
        /// Each call builds a new view model over the same services and fakes; navigation and some
        /// platform arguments are null.
        /// </summary>
        public SessionPausedPageViewModel PausedPage() => new SessionPausedPageViewModel(null, null, Events, Fake<IPageDialogService>.Create().Object,
            Store, Active, LastKnown, Helper, Fake<ITrackerService>.Create().Object, Facilities, Log, Fake<IAnalyticsService>.Create().Object,
            Notifier, Notes.Object, Requests.Object, Location);

        public SessionTimerPageViewModel TimerPage() => new SessionTimerPageViewModel(null, null, Events, Fake<IPageDialogService>.Create().Object,
            Active, Requests.Object, Location, Facilities, Fake<ITrackerService>.Create().Object, Fake<IThreadHelper>.Create().Object, Store,
            LastKnown, Helper, Fake<IPropertyStorageRepository>.Create((name, args) => name == "Get" ? new PropertyStorage { Key = "hasAnimation", Value = "true" } : null).Object,
            Log, Fake<IAnalyticsService>.Create().Object, Notifier, Notes.Object);

        public SessionHistoryPageViewModel HistoryPage() => new SessionHistoryPageViewModel(Requests.Object, null, null, Store, Events,
            Fake<IPageDialogService>.Create().Object, Helper, Log, Fake<IAnalyticsService>.Create().Object);

        public void Dispose()
        {
            // The connection is closed before deleting. An IOException from a file still in use is
            // ignored, which can leave the folder behind without failing the test.
            Db.Close();
            try
            {
                Directory.Delete(_folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
