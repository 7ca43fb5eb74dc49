/*
 * Android intent service that receives geofence transitions from Google Play location services and
 * forwards the device position to the shared beacon processor. The constructor pulls
 * IBeaconProcessor from the Forms App's Prism container, so the Forms application must already be
 * running as App when Android creates the service. OnHandleIntent ignores events that report an
 * error and any transition other than enter or exit. For those two transitions it logs the
 * location and the IDs of the triggering geofences, then calls ProcessBeacon with the triggering
 * latitude and longitude.
 */
using Android.App;
using Android.Content;
using Android.Gms.Location;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using Plugin.CurrentActivity;
using Prism.Ioc;
using System;
using System.Collections.Generic;

namespace ALNOVEX.Shell.Droid.Services
{
    [Service]
    public class GeofenceTransitionsIntentService : IntentService
    {
        public IBeaconProcessor _beaconProcessor { get; set; }

        private App _app => (App)Xamarin.Forms.Application.Current;
        public GeofenceTransitionsIntentService() : base("GeofenceTransitionsIS")
        {
            _beaconProcessor = _app.Container.Resolve<IBeaconProcessor>();

        }

        protected override void OnHandleIntent(Intent intent)
        {
            System.Console.WriteLine("Android session tracker: Transition service handler invoked");
            GeofencingEvent geofenceEvent = GeofencingEvent.FromIntent(intent);

            if (geofenceEvent.HasError)
            {
                System.Console.WriteLine($"Android: Session Tracker: IntentService error: {geofenceEvent.ErrorCode}");
                return;
            }

            int geofenceTransition = geofenceEvent.GeofenceTransition;

            if (geofenceTransition == Geofence.GeofenceTransitionEnter || geofenceTransition == Geofence.GeofenceTransitionExit)
            {
                System.Console.WriteLine($"Android session tracker: device location = {geofenceEvent.TriggeringLocation.Latitude}/{geofenceEvent.TriggeringLocation.Longitude}");
                var triggeredGeofenceList = geofenceEvent.TriggeringGeofences;
                System.Console.WriteLine("Android: Session Tracker: Geofence Event Details: " + GetGeofenceTransitionDetails(CrossCurrentActivity.Current.AppContext, geofenceTransition, triggeredGeofenceList));
                // A default token is passed, so this processing call cannot be cancelled from
                // here.
                _beaconProcessor.ProcessBeacon(geofenceEvent.TriggeringLocation.Latitude, geofenceEvent.TriggeringLocation.Longitude, default);
            }
        }

        /// <summary>
        /// Builds a log line from the transition label and the comma-joined request IDs; for
        /// example, an enter on FACILITY_LIMITS gives "GEOFENCE Entered: FACILITY_LIMITS", and an
        /// empty list leaves nothing after the colon and space.
        /// </summary>
        private string GetGeofenceTransitionDetails(
        Context context,
        int geofenceTransition,
        IList<IGeofence> triggeringGeofences)
        {
            string geofenceTransitionString = GetTransitionString(geofenceTransition);

            // Get the Ids of each geofence that was triggered.
            List<string> triggeringGeofencesIdsList = new List<string>();
            foreach (IGeofence geofence in triggeringGeofences)
            {
                triggeringGeofencesIdsList.Add(geofence.RequestId);
            }
            string triggeringGeofencesIdsString = string.Join(", ", triggeringGeofencesIdsList);

            return geofenceTransitionString + ": " + triggeringGeofencesIdsString;
        }

        /// <summary>
        /// Maps the enter and exit constants to labels; every other value, including dwell, gets
        /// the fallback text.
        /// </summary>
        private string GetTransitionString(int transitionType)
        {
            switch (transitionType)
            {
                case Geofence.GeofenceTransitionEnter:
                    return "GEOFENCE Entered";


                case Geofence.GeofenceTransitionExit:
                    return "GEOFENCE Exited";

                default:
                    return "GEOFENCE I dont know";
            }
        }
    }
}
