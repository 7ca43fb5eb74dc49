// Stand-in for Android (not the real Mono.Android): Android.Locations and Play services location and tasks, fed by StandInDevice.SetLocation.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// Defaults to 5 metres here; an Android Location with no accuracy set reports 0.
        /// </summary>
        public float Accuracy { get; set; } = 5;
        public long Time { get; set; }

        /// <summary>Great-circle distance in metres.</summary>
        public float DistanceTo(Location dest)
        {
            // Uses a spherical haversine formula with a mean Earth radius, while Android measures
            // on the WGS84 ellipsoid, so results differ slightly.
            return (float)Distance(Latitude, Longitude, dest.Latitude, dest.Longitude);
        }

        internal static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            const double earthRadius = 6371008.8;
            double ToRad(double d) => d * Math.PI / 180;
            var dLat = ToRad(lat2 - lat1);
            var dLon = ToRad(lon2 - lon1);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(ToRad(lat1)) * Math.Cos(ToRad(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return earthRadius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        public bool IsProviderEnabled(string provider)
        {
            return provider == GpsProvider ? StandInDevice.GpsEnabled : provider == NetworkProvider && StandInDevice.NetworkLocationEnabled;
        }

        /// <summary>
        /// The provider argument is ignored: every provider gives the device's single last fix,
        /// whereas Android keeps a last fix per provider.
        /// </summary>
        public Location GetLastKnownLocation(string provider) => StandInDevice.LastLocation;
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnCompleteListener : Android.Runtime.IJavaObject
    {
        void OnComplete(Task task);
    }

    /// <summary>A finished Play services task (the stand-in completes at once); listeners are called on the main thread.</summary>
    public class Task : Java.Lang.Object
    {
        internal Task(Java.Lang.Object result, Exception exception)
        {
            Result = result;
            Exception = exception;
        }

        public bool IsComplete => true;
        public bool IsSuccessful => Exception == null;
        public bool IsCanceled => false;
        public Java.Lang.Object Result { get; }
        public Exception Exception { get; }

        public Task AddOnCompleteListener(IOnCompleteListener listener)
        {
            StandInDevice.RunOnMainThread(() => listener.OnComplete(this));
            return this;
        }

        internal System.Threading.Tasks.Task AsTask()
        {
            return IsSuccessful ? System.Threading.Tasks.Task.CompletedTask : System.Threading.Tasks.Task.FromException(Exception);
        }
    }
}

namespace Android.Gms.Location
{
    using GmsTask = Android.Gms.Tasks.Task;

    public static class LocationServices
    {
        public static FusedLocationProviderClient GetFusedLocationProviderClient(Context context) => new FusedLocationProviderClient();

        public static FusedLocationProviderClient GetFusedLocationProviderClient(Activity activity) => new FusedLocationProviderClient();

        public static GeofencingClient GetGeofencingClient(Context context) => new GeofencingClient(context);
    }

    public class LocationRequest : Java.Lang.Object
    {
        public const int PriorityHighAccuracy = 100;
        public const int PriorityBalancedPowerAccuracy = 102;
        public const int PriorityLowPower = 104;
        public const int PriorityNoPower = 105;

        public static LocationRequest Create() => new LocationRequest();

        public long Interval { get; private set; }
        public long FastestInterval { get; private set; }
        public int Priority { get; private set; } = PriorityBalancedPowerAccuracy;
        public float SmallestDisplacement { get; private set; }

        public LocationRequest SetInterval(long millis) { Interval = millis; return this; }
        public LocationRequest SetFastestInterval(long millis) { FastestInterval = millis; return this; }
        public LocationRequest SetPriority(int priority) { Priority = priority; return this; }
        public LocationRequest SetSmallestDisplacement(float meters) { SmallestDisplacement = meters; return this; }
    }

    public class LocationResult : Java.Lang.Object
    {
        public LocationResult(IList<Android.Locations.Location> locations)
        {
            Locations = locations;
        }

        public IList<Android.Locations.Location> Locations { get; }
        public Android.Locations.Location LastLocation => Locations.LastOrDefault();
    }

    public class LocationAvailability : Java.Lang.Object
    {
        public bool IsLocationAvailable { get; internal set; }
    }

    public class LocationCallback : Java.Lang.Object
    {
        public virtual void OnLocationResult(LocationResult result)
        {
        }

        public virtual void OnLocationAvailability(LocationAvailability locationAvailability)
        {
        }
    }

    /// <summary>Requests get every fix the device is given (StandInDevice.SetLocation) on the main thread.</summary>
    public class FusedLocationProviderClient : Java.Lang.Object
    {
        private static readonly Dictionary<LocationCallback, Action<Android.Locations.Location>> _requests = new Dictionary<LocationCallback, Action<Android.Locations.Location>>();

        /// <summary>The app's data is cleared: its location requests go.</summary>
        internal static void Clear()
        {
            lock (_requests)
            {
                _requests.Clear();
            }
        }

        /// <summary>
        /// The request's intervals, priority and smallest displacement and the looper are all
        /// ignored: every fix the device receives is sent, unlike Play services, which paces
        /// updates by the request.
        /// </summary>
        public GmsTask RequestLocationUpdates(LocationRequest request, LocationCallback callback, Looper looper)
        {
            Action<Android.Locations.Location> handler = location =>
                StandInDevice.RunOnMainThread(() => callback.OnLocationResult(new LocationResult(new List<Android.Locations.Location> { location })));
            lock (_requests)
            {
                if (_requests.TryGetValue(callback, out var old))
                {
                    StandInDevice.LocationChanged -= old;
                }
                _requests[callback] = handler;
            }
            StandInDevice.LocationChanged += handler;
            StandInDevice.RunOnMainThread(() => callback.OnLocationAvailability(new LocationAvailability { IsLocationAvailable = StandInDevice.GpsEnabled }));
            if (StandInDevice.LastLocation != null)
            {
                handler(StandInDevice.LastLocation);
            }
            return new GmsTask(null, null);
        }

        public System.Threading.Tasks.Task RequestLocationUpdatesAsync(LocationRequest request, LocationCallback callback, Looper looper)
        {
            return RequestLocationUpdates(request, callback, looper).AsTask();
        }

        public System.Threading.Tasks.Task RequestLocationUpdatesAsync(LocationRequest request, LocationCallback callback)
        {
            return RequestLocationUpdates(request, callback, Looper.MainLooper).AsTask();
        }

        public GmsTask RemoveLocationUpdates(LocationCallback callback)
        {
            lock (_requests)
            {
                if (_requests.TryGetValue(callback, out var handler))
                {
                    StandInDevice.LocationChanged -= handler;
                    _requests.Remove(callback);
                }
            }
            return new GmsTask(null, null);
        }

        public System.Threading.Tasks.Task RemoveLocationUpdatesAsync(LocationCallback callback)
        {
            return RemoveLocationUpdates(callback).AsTask();
        }

        public GmsTask LastLocation => new GmsTask(StandInDevice.LastLocation, null);

        public System.Threading.Tasks.Task<Android.Locations.Location> GetLastLocationAsync()
        {
            return System.Threading.Tasks.Task.FromResult(StandInDevice.LastLocation);
        }
    }

    public interface IGeofence : Android.Runtime.IJavaObject
    {
        string RequestId { get; }
    }

    public static class Geofence
    {
        public const int GeofenceTransitionEnter = 1;
        public const int GeofenceTransitionExit = 2;
        public const int GeofenceTransitionDwell = 4;
        public const long NeverExpire = -1;
    }

    internal class CircularGeofence : Java.Lang.Object, IGeofence
    {
        public string RequestId { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Radius { get; set; }
        public int TransitionTypes { get; set; }
        public bool? Inside { get; set; }
    }

    public class GeofenceBuilder : Java.Lang.Object
    {
        private readonly CircularGeofence _geofence = new CircularGeofence();

        public GeofenceBuilder SetRequestId(string requestId) { _geofence.RequestId = requestId; return this; }

        public GeofenceBuilder SetCircularRegion(double latitude, double longitude, float radius)
        {
            _geofence.Latitude = latitude;
            _geofence.Longitude = longitude;
            _geofence.Radius = radius;
            return this;
        }

        /// <summary>
        /// Expiration, loitering delay and responsiveness are accepted and dropped; since no
        /// loitering delay is kept and the location check only computes enter and exit, dwell
        /// transitions never fire in this stub.
        /// </summary>
        public GeofenceBuilder SetExpirationDuration(long durationMillis) => this;
        public GeofenceBuilder SetLoiteringDelay(int loiteringDelayMs) => this;
        public GeofenceBuilder SetNotificationResponsiveness(int notificationResponsivenessMs) => this;
        public GeofenceBuilder SetTransitionTypes(int transitionTypes) { _geofence.TransitionTypes = transitionTypes; return this; }

        /// <summary>
        /// Build never throws here; Play services throws IllegalArgumentException when the request
        /// id, region, transition types or expiration duration are missing.
        /// </summary>
        public IGeofence Build()
        {
            return new CircularGeofence { RequestId = _geofence.RequestId, Latitude = _geofence.Latitude, Longitude = _geofence.Longitude, Radius = _geofence.Radius, TransitionTypes = _geofence.TransitionTypes };
        }
    }

    public class GeofencingRequest : Java.Lang.Object
    {
        public const int InitialTriggerEnter = 1;
        public const int InitialTriggerExit = 2;
        public const int InitialTriggerDwell = 4;

        public int InitialTrigger { get; private set; } = InitialTriggerEnter | InitialTriggerDwell;
        public IList<IGeofence> Geofences { get; } = new List<IGeofence>();

        public class Builder : Java.Lang.Object
        {
            private readonly GeofencingRequest _request = new GeofencingRequest();

            public Builder SetInitialTrigger(int initialTrigger) { _request.InitialTrigger = initialTrigger; return this; }

            public Builder AddGeofence(IGeofence geofence) { _request.Geofences.Add(geofence); return this; }

            public Builder AddGeofences(IList<IGeofence> geofences)
            {
                foreach (var geofence in geofences)
                {
                    _request.Geofences.Add(geofence);
                }
                return this;
            }

            /// <summary>
            /// Returns the same instance on every call and accepts an empty list, whereas Play
            /// services throws when no geofence was added.
            /// </summary>
            public GeofencingRequest Build() => _request;
        }
    }

    /// <summary>
    /// Geofences kept on the device: when the device's location crosses one's edge, the enter/exit transition is
    /// sent to the geofences' pending intent (GeofencingEvent.FromIntent reads it).
    /// </summary>
    public class GeofencingClient : Java.Lang.Object
    {
        private static readonly List<(CircularGeofence Geofence, PendingIntent Intent, int InitialTrigger)> _geofences = new List<(CircularGeofence, PendingIntent, int)>();
        private static bool _listening;

        /// <summary>The app's data is cleared: its geofences go.</summary>
        internal static void Clear()
        {
            lock (_geofences)
            {
                _geofences.Clear();
                _listening = false;
            }
        }

        internal GeofencingClient(Context context)
        {
        }

        /// <summary>The geofences currently held: request id, centre, radius in metres.</summary>
        public static IList<(string RequestId, double Latitude, double Longitude, float Radius)> Registered
        {
            get { lock (_geofences) { return _geofences.Select(g => (g.Geofence.RequestId, g.Geofence.Latitude, g.Geofence.Longitude, g.Geofence.Radius)).ToList(); } }
        }

        public GmsTask AddGeofences(GeofencingRequest request, PendingIntent pendingIntent)
        {
            if (!StandInDevice.IsGranted(Android.Manifest.Permission.AccessFineLocation))
            {
                return new GmsTask(null, new Java.Lang.Exception("1004: ACCESS_FINE_LOCATION not granted"));
            }
            // No limit on the number of geofences here; Play services rejects more than 100 active
            // geofences per app.
            lock (_geofences)
            {
                if (!_listening)
                {
                    _listening = true;
                    StandInDevice.LocationChanged += Check;
                }
                foreach (CircularGeofence geofence in request.Geofences)
                {
                    _geofences.RemoveAll(g => g.Geofence.RequestId == geofence.RequestId);
                    _geofences.Add((geofence, pendingIntent, request.InitialTrigger));
                }
            }
            if (StandInDevice.LastLocation != null)
            {
                Check(StandInDevice.LastLocation);
            }
            return new GmsTask(null, null);
        }

        public System.Threading.Tasks.Task AddGeofencesAsync(GeofencingRequest request, PendingIntent pendingIntent)
        {
            return AddGeofences(request, pendingIntent).AsTask();
        }

        public GmsTask RemoveGeofences(IList<string> requestIds)
        {
            lock (_geofences)
            {
                _geofences.RemoveAll(g => requestIds.Contains(g.Geofence.RequestId));
            }
            return new GmsTask(null, null);
        }

        public GmsTask RemoveGeofences(PendingIntent pendingIntent)
        {
            lock (_geofences)
            {
                _geofences.RemoveAll(g => g.Intent == pendingIntent);
            }
            return new GmsTask(null, null);
        }

        public System.Threading.Tasks.Task RemoveGeofencesAsync(IList<string> requestIds)
        {
            return RemoveGeofences(requestIds).AsTask();
        }

        private static void Check(Android.Locations.Location location)
        {
            var fired = new List<(PendingIntent Intent, int Transition, CircularGeofence Geofence)>();
            lock (_geofences)
            {
                foreach (var (geofence, intent, initialTrigger) in _geofences)
                {
                    var inside = Android.Locations.Location.Distance(location.Latitude, location.Longitude, geofence.Latitude, geofence.Longitude) <= geofence.Radius;
                    var was = geofence.Inside;
                    geofence.Inside = inside;
                    int transition;
                    if (was == null)
                    {
                        transition = inside && (initialTrigger & GeofencingRequest.InitialTriggerEnter) != 0 ? Geofence.GeofenceTransitionEnter
                            : !inside && (initialTrigger & GeofencingRequest.InitialTriggerExit) != 0 ? Geofence.GeofenceTransitionExit : 0;
                    }
                    else
                    {
                        transition = was == inside ? 0 : inside ? Geofence.GeofenceTransitionEnter : Geofence.GeofenceTransitionExit;
                    }
                    if (transition != 0 && (geofence.TransitionTypes & transition) != 0)
                    {
                        fired.Add((intent, transition, geofence));
                    }
                }
            }
            foreach (var group in fired.GroupBy(f => (f.Intent, f.Transition)))
            {
                var fillIn = new Intent { StandInData = new GeofencingEvent(group.Key.Transition, location, group.Select(f => (IGeofence)f.Geofence).ToList()) };
                group.Key.Intent.Send(fillIn);
            }
        }
    }

    public class GeofencingEvent : Java.Lang.Object
    {
        internal GeofencingEvent(int transition, Android.Locations.Location location, IList<IGeofence> geofences)
        {
            GeofenceTransition = transition;
            TriggeringLocation = location;
            TriggeringGeofences = geofences;
        }

        public bool HasError => ErrorCode != 0;
        public int ErrorCode { get; private set; }
        public int GeofenceTransition { get; }
        public Android.Locations.Location TriggeringLocation { get; }
        public IList<IGeofence> TriggeringGeofences { get; }

        /// <summary>The event an intent from a geofence carries; any other intent gives an error event.</summary>
        public static GeofencingEvent FromIntent(Intent intent)
        {
            return intent?.StandInData as GeofencingEvent ?? new GeofencingEvent(-1, null, new List<IGeofence>()) { ErrorCode = 1000 };
        }
    }
}
