/*
 * Starts and stops session tracking for one facility by combining a circular geofence with
 * continuous fused location updates. StartTrackerJob first starts the location updater, which also
 * resolves the application store whose properties then size the geofence, so that call has to come
 * before the geofence is built. The geofence is registered with a PendingIntent aimed at
 * GeofenceTransitionsIntentService, and this object listens for the registration result to record
 * success in shared preferences. EndTrackerJob removes the geofence by its fixed ID and stops
 * location updates, and the _trackerStarted flag keeps repeated starts from registering twice.
 */
using Android.App;
using Android.Content;
using Android.Gms.Location;
using Android.Gms.Tasks;
using Android.Locations;
using Android.Runtime;
using ALNOVEX.Mobile.SessionTracker;
using ALNOVEX.Mobile.SessionTracker.DataAccess;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using Plugin.CurrentActivity;
using Prism.AppModel;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using Xamarin.Forms;


namespace ALNOVEX.Shell.Droid.Services
{
    /// <summary>
    /// Derives from Java.Lang.Object so it can implement the Java IOnCompleteListener interface
    /// that is passed to AddOnCompleteListener.
    /// </summary>
    public class TrackerService : Java.Lang.Object, ITrackerService, IOnCompleteListener
    {
        Context context;
        GeofencingClient mGeofencingClient;
        IList<IGeofence> mGeofenceList;
        PendingIntent mGeofencePendingIntent;

        Android.Gms.Location.FusedLocationProviderClient fusedLocationProviderClient;
        LocationUpdater locationUpdater;
        private App _app => (App)Xamarin.Forms.Application.Current;
        private IApplicationStore _applicationStore;

        /// <summary>
        /// Set only after the geofence request is issued, and cleared only when both removal calls
        /// in EndTrackerJob return without throwing.
        /// </summary>
        private bool _trackerStarted = false;


        public static void Init(Context context)
        {
           
        } 

        public void EndTrackerJob()
        {
            List<string> geofenceIdsToRemove = new List<string>();
            geofenceIdsToRemove.Add("FACILITY_LIMITS");
            mGeofencingClient = LocationServices.GetGeofencingClient(CrossCurrentActivity.Current.AppContext);
            try
            {
                // The ID must equal the request ID used in StartTrackerJob, or no geofence is
                // removed.
                mGeofencingClient.RemoveGeofences(geofenceIdsToRemove);
                // If no tracker was started, fusedLocationProviderClient is still null; the
                // exception is caught and logged below, and the flag stays unchanged.
                fusedLocationProviderClient.RemoveLocationUpdates(locationUpdater);
                _trackerStarted = false;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Session Tracker: Geofences not removed: " + ex.Message); 
            }


        }

        public bool StartTrackerJob(double facilityLatitude, double facilityLongitude)
        {
            if (_trackerStarted)
            {
                // A second start returns true without changing the facility, so moving to a new
                // facility needs EndTrackerJob first.
                return true;
            }
            System.Console.WriteLine("Android Session Tracker: Geofence tracker is starting up.");
            System.Console.WriteLine($"Android Session Tracker: Setting Geofence around {facilityLatitude}/{facilityLongitude}");

            //start location updater
            StartLocationUpdater();

            mGeofenceList = new List<IGeofence>();
            // The radius in meters is float.Parse of the stored property's text, which throws on
            // an unparsable value; an expiration of -1 never expires, so the geofence stays until
            // it is removed.
            mGeofenceList.Add(new GeofenceBuilder()
                .SetRequestId("FACILITY_LIMITS")
                .SetCircularRegion(facilityLatitude, facilityLongitude, float.Parse(_applicationStore.Properties["SESSION_TRACKER_GEOFENCE_LIMIT_METERS"].ToString()))
                .SetExpirationDuration(-1)
                .SetTransitionTypes(Geofence.GeofenceTransitionEnter | Geofence.GeofenceTransitionExit)
                .Build());

            // Clearing the field makes GetGeofencePendingIntent build a fresh PendingIntent.
            mGeofencePendingIntent = null;

            mGeofencingClient = LocationServices.GetGeofencingClient(CrossCurrentActivity.Current.AppContext);
            mGeofencingClient.AddGeofences(GetGeofencingRequest(), GetGeofencePendingIntent()).AddOnCompleteListener(this);//set listners
            _trackerStarted = true;

            return true;
        }

        GeofencingRequest GetGeofencingRequest()
        {
            GeofencingRequest.Builder builder = new GeofencingRequest.Builder();
            // With an enter initial trigger, a device already inside the circle gets an enter
            // transition as soon as the geofence is added.
            builder.SetInitialTrigger(GeofencingRequest.InitialTriggerEnter);
            builder.AddGeofences(mGeofenceList);
            return builder.Build();
        }

        private PendingIntent GetGeofencePendingIntent()
        {
            // Reuse the PendingIntent if we already have it.
            if (mGeofencePendingIntent != null)
            {
                return mGeofencePendingIntent;
            }
            Intent intent = new Intent(CrossCurrentActivity.Current.AppContext, typeof(GeofenceTransitionsIntentService));
            // We use FLAG_UPDATE_CURRENT so that we get the same pending intent back when calling
            // addGeofences() and removeGeofences().
            return PendingIntent.GetService(CrossCurrentActivity.Current.AppContext, 0, intent, PendingIntentFlags.UpdateCurrent);
        }

        //task listener
        public void OnComplete(Android.Gms.Tasks.Task task)
        {
            
            if (task.IsSuccessful)
            {
                System.Console.WriteLine("Android: Session Tracker: Geofences correctly set");
                // Only success is recorded; a failed registration leaves the stored flag as it
                // was.
                UpdateGeofencesAdded(true);


            }
            else
            {
                System.Console.WriteLine($"Android: Session Tracker: Unable to set geofences: {task.Exception}");
            }
        }

        private bool GetGeofencesAdded()
        {
            return Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(CrossCurrentActivity.Current.AppContext).GetBoolean("com.selvetor.shell.GEOFENCES_ADDED_KEY", false);

        }

        private void UpdateGeofencesAdded(bool added)
        {
            Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(CrossCurrentActivity.Current.AppContext).Edit().PutBoolean("com.selvetor.shell.GEOFENCES_ADDED_KEY", added).Apply();

        }


        public void StartLocationUpdater()
        {
            fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(Android.App.Application.Context);
            
            _applicationStore = _app.Container.Resolve<IApplicationStore>();
            LocationRequest req = new LocationRequest();
            // The interval in milliseconds and the smallest displacement in meters both come from
            // the application store.
            req.SetInterval(Convert.ToInt64(_applicationStore.Properties["SESSION_TRACKER_LOCATION_UPDATE_INTERVAL_MS"]));
            req.SetPriority(LocationRequest.PriorityHighAccuracy);
            req.SetSmallestDisplacement(Convert.ToSingle(_applicationStore.Properties["LOCATION_UPDATE_INTERVAL_METERS"]));
            locationUpdater = new LocationUpdater();
            // Results are delivered on the main looper, so LocationUpdater.OnLocationResult runs
            // on the main thread and offloads processing to a task.
            fusedLocationProviderClient.RequestLocationUpdates(req, locationUpdater, Android.App.Application.Context.MainLooper);
        }
    }
}
