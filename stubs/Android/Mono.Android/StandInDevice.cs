// Stand-in for Android (not the real Mono.Android): the device inputs and outputs that the Device program drives and shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;

namespace Android
{
    /// <summary>
    /// What the device holds and answers: folders, screen, permissions, location (which feeds fused location and
    /// geofences), notifications, messages, dialogs and the activity stack.
    /// </summary>
    public static class StandInDevice
    {
        private static readonly List<Activity> _activities = new List<Activity>();
        private static readonly Dictionary<string, ISharedPreferences> _preferences = new Dictionary<string, ISharedPreferences>();
        private static readonly Dictionary<int, Notification> _notifications = new Dictionary<int, Notification>();
        private static readonly Dictionary<Type, Service> _services = new Dictionary<Type, Service>();
        private static readonly object _lock = new object();
        private static string _dataFolder = Path.Combine(Path.GetTempPath(), "alnovex-device");

        public static string PackageName { get; set; } = "com.selvetor.shell";
        public static string VersionName { get; set; } = "1.0.0";
        public static int VersionCode { get; set; } = 1;
        public static int SdkInt { get; set; } = 30;
        public static float Density { get; set; } = 2.75f;
        public static int WidthPixels { get; set; } = 1080;
        public static int HeightPixels { get; set; } = 2340;
        public static bool HasFingerprint { get; set; } = true;

        /// <summary>Root of the app's files (internal, cache, external, Downloads); created on use.</summary>
        public static string DataFolder
        {
            get { Directory.CreateDirectory(_dataFolder); return _dataFolder; }
            set { _dataFolder = value; }
        }

        /// <summary>Folder that Context.Assets opens files from (default DataFolder/assets).</summary>
        public static string AssetsFolder { get; set; }

        public static string Folder(params string[] parts)
        {
            var path = Path.Combine(new[] { DataFolder }.Concat(parts).ToArray());
            Directory.CreateDirectory(path);
            return path;
        }

        // ---- permissions ----
        /// <summary>Permissions the user refuses; every other permission is granted.</summary>
        public static HashSet<string> DeniedPermissions { get; } = new HashSet<string>();
        internal static HashSet<string> AskedPermissions { get; } = new HashSet<string>();
        public static event Action<string[], int> PermissionsRequested;

        /// <summary>
        /// Any permission not in DeniedPermissions counts as granted even before the app asks for
        /// it, whereas on API 23 and later Android keeps a dangerous permission denied until the
        /// user grants it.
        /// </summary>
        public static bool IsGranted(string permission)
        {
            return !DeniedPermissions.Contains(permission);
        }

        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            PermissionsRequested?.Invoke(permissions, requestCode);
            var results = permissions.Select(p => IsGranted(p) ? Content.PM.Permission.Granted : Content.PM.Permission.Denied).ToArray();
            foreach (var permission in permissions)
            {
                AskedPermissions.Add(permission);
            }
            RunOnMainThread(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }

        // ---- location ----
        public static bool GpsEnabled { get; set; } = true;
        public static bool NetworkLocationEnabled { get; set; } = true;
        public static Locations.Location LastLocation { get; private set; }
        public static event Action<Locations.Location> LocationChanged;

        /// <summary>Moves the device: fused location callbacks get the fix and geofences crossed fire.</summary>
        public static void SetLocation(double latitude, double longitude)
        {
            LastLocation = new Locations.Location(Locations.LocationManager.GpsProvider) { Latitude = latitude, Longitude = longitude, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            LocationChanged?.Invoke(LastLocation);
        }

        // ---- notifications ----
        public static Dictionary<string, NotificationChannel> Channels { get; } = new Dictionary<string, NotificationChannel>();
        public static event Action<Notification> NotificationPosted;
        public static event Action<Notification> NotificationCancelled;

        public static IList<Notification> Notifications
        {
            get { lock (_lock) { return _notifications.Values.ToList(); } }
        }

        internal static void Notify(int id, Notification notification)
        {
            notification.Id = id;
            lock (_lock)
            {
                _notifications[id] = notification;
            }
            NotificationPosted?.Invoke(notification);
        }

        internal static void Cancel(int? id)
        {
            List<Notification> removed;
            lock (_lock)
            {
                removed = _notifications.Values.Where(n => id == null || n.Id == id).ToList();
                foreach (var n in removed)
                {
                    _notifications.Remove(n.Id);
                }
            }
            foreach (var n in removed)
            {
                NotificationCancelled?.Invoke(n);
            }
        }

        /// <summary>The user taps a notification: its content intent is sent (an activity gets it in OnNewIntent).</summary>
        public static bool TapNotification(int id)
        {
            Notification notification;
            lock (_lock)
            {
                _notifications.TryGetValue(id, out notification);
            }
            if (notification == null)
            {
                return false;
            }
            if (notification.AutoCancel)
            {
                Cancel(id);
            }
            notification.ContentIntent?.Send();
            return true;
        }

        // ---- messages and dialogs ----
        public static List<string> Messages { get; } = new List<string>();
        public static event Action<string> MessageShown;
        public static AlertDialog Dialog { get; private set; }
        public static event Action<AlertDialog> DialogShown;

        internal static void ShowMessage(string text)
        {
            lock (_lock)
            {
                Messages.Add(text);
            }
            MessageShown?.Invoke(text);
        }

        internal static void ShowDialog(AlertDialog dialog)
        {
            Dialog = dialog;
            DialogShown?.Invoke(dialog);
        }

        /// <summary>Presses a button of the open dialog (true: positive, false: negative).</summary>
        public static void AnswerDialog(bool positive)
        {
            var dialog = Dialog;
            Dialog = null;
            dialog?.Press(positive);
        }

        // ---- activities and services ----
        public static Activity CurrentActivity
        {
            get { lock (_lock) { return _activities.LastOrDefault(); } }
        }

        public static Application Application { get; } = new Application();

        /// <summary>Intents the app sent outside itself (viewer, settings, browser, home screen).</summary>
        public static List<Intent> StartedIntents { get; } = new List<Intent>();
        public static event Action<Intent> ActivityStarted;
        public static event Action<Activity> ActivityFinished;
        public static bool IsSleeping { get; private set; }

        /// <summary>Creates the activity and runs create, start, resume and window focus, as Android does.</summary>
        public static Activity Launch(Type activityType, Intent intent = null)
        {
            var current = CurrentActivity;
            if (current != null && !IsSleeping)
            {
                // The old activity is paused and stopped before the new one is created, whereas
                // Android pauses the old activity, creates, starts and resumes the new one, and
                // only then stops the old one.
                current.PerformPause();
                current.PerformStop();
            }
            var activity = (Activity)Activator.CreateInstance(activityType);
            activity.Intent = intent ?? new Intent(Application, activityType);
            lock (_lock)
            {
                _activities.Add(activity);
            }
            IsSleeping = false;
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
            activity.OnWindowFocusChanged(true);
            return activity;
        }

        public static T Launch<T>() where T : Activity
        {
            return (T)Launch(typeof(T));
        }

        /// <summary>
        /// Settings > Apps > Clear storage: the app is stopped (its activities, services, location requests, geofences
        /// and notifications go, none called back) and its files, preferences and permission answers are forgotten.
        /// </summary>
        public static void ClearData()
        {
            lock (_lock)
            {
                _activities.Clear();
                _services.Clear();
                _preferences.Clear();
                _notifications.Clear();
                AskedPermissions.Clear();
            }
            LocationChanged = null;
            Gms.Location.FusedLocationProviderClient.Clear();
            Gms.Location.GeofencingClient.Clear();
            Dialog = null;
            IsSleeping = false;
            if (Directory.Exists(_dataFolder))
            {
                Directory.Delete(_dataFolder, true);
            }
        }

        public static void Back()
        {
            CurrentActivity?.OnBackPressed();
        }

        /// <summary>The app leaves the screen (home button, screen off).</summary>
        public static void Sleep()
        {
            var activity = CurrentActivity;
            if (activity == null || IsSleeping)
            {
                return;
            }
            IsSleeping = true;
            activity.OnWindowFocusChanged(false);
            activity.PerformPause();
            activity.PerformStop();
        }

        /// <summary>The app comes back to the screen.</summary>
        public static void Resume()
        {
            var activity = CurrentActivity;
            if (activity == null || !IsSleeping)
            {
                return;
            }
            IsSleeping = false;
            activity.PerformRestart();
            activity.PerformStart();
            activity.PerformResume();
            activity.OnWindowFocusChanged(true);
        }

        internal static void Finished(Activity activity)
        {
            bool wasCurrent;
            lock (_lock)
            {
                wasCurrent = _activities.LastOrDefault() == activity;
                _activities.Remove(activity);
            }
            if (!IsSleeping)
            {
                // The finishing activity is paused, stopped and destroyed before the previous
                // activity restarts, whereas Android pauses it, brings the previous one back, and
                // then stops and destroys it.
                activity.PerformPause();
                activity.PerformStop();
            }
            activity.PerformDestroy();
            ActivityFinished?.Invoke(activity);
            var previous = CurrentActivity;
            if (wasCurrent && previous != null && !IsSleeping)
            {
                previous.PerformRestart();
                previous.PerformStart();
                previous.PerformResume();
            }
        }

        internal static void StartActivity(Context context, Intent intent)
        {
            var type = intent.ComponentType;
            if (type != null && typeof(Activity).IsAssignableFrom(type))
            {
                var current = CurrentActivity;
                // A new intent for the activity type already on top goes to OnNewIntent, whereas
                // Android does this only for a singleTop launch or the single-top flag and
                // otherwise creates a new instance.
                if (current != null && current.GetType() == type)
                {
                    RunOnMainThread(() => current.PerformNewIntent(intent));
                }
                else
                {
                    RunOnMainThread(() => Launch(type, intent));
                }
                return;
            }
            lock (_lock)
            {
                StartedIntents.Add(intent);
            }
            ActivityStarted?.Invoke(intent);
            if (intent.Action == Intent.ActionMain && intent.Categories.Contains(Intent.CategoryHome))
            {
                Sleep();
            }
        }

        internal static void StartService(Context context, Intent intent)
        {
            var type = intent.ComponentType;
            if (type == null || !typeof(Service).IsAssignableFrom(type))
            {
                return;
            }
            Service service;
            bool created = false;
            lock (_lock)
            {
                if (!_services.TryGetValue(type, out service))
                {
                    service = (Service)Activator.CreateInstance(type);
                    _services[type] = service;
                    created = true;
                }
            }
            if (created)
            {
                service.PerformCreate();
            }
            // Create and start run at once on the caller's thread, whereas Android's startService
            // returns first and later runs onCreate and onStartCommand on the main thread.
            service.PerformStartCommand(intent);
        }

        internal static void ServiceStopped(Service service)
        {
            lock (_lock)
            {
                if (_services.TryGetValue(service.GetType(), out var running) && running == service)
                {
                    _services.Remove(service.GetType());
                }
            }
        }

        internal static void SendBroadcast(Context context, Intent intent)
        {
            var type = intent.ComponentType;
            // Only intents that name a receiver class are delivered, so a broadcast that relies on
            // action matching or on receivers registered at run time reaches nobody, unlike on
            // Android.
            if (type != null && typeof(BroadcastReceiver).IsAssignableFrom(type))
            {
                var receiver = (BroadcastReceiver)Activator.CreateInstance(type);
                RunOnMainThread(() => receiver.OnReceive(context, intent));
            }
        }

        internal static ISharedPreferences GetPreferences(string name)
        {
            lock (_lock)
            {
                if (!_preferences.TryGetValue(name, out var preferences))
                {
                    preferences = new SharedPreferences(Path.Combine(Folder("shared_prefs"), name + ".txt"));
                    _preferences[name] = preferences;
                }
                return preferences;
            }
        }

        /// <summary>Runs the action on the app's main thread (Xamarin.Forms' main-thread loop), inline when there is none.</summary>
        public static void RunOnMainThread(Action action)
        {
            try
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
            }
            catch (InvalidOperationException)
            {
                action();
            }
        }
    }
}
