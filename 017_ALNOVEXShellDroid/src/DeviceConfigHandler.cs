/*
 * Implements the location-related IDeviceConfigHandler on Android: permission checks, the
 * permission prompt, a message dialog, and jumps to the app's settings page or the device location
 * settings. Init stores a static context that RequestLocationPermission and DisplayMessage depend
 * on, so Init must run first. The other methods use the current application context from
 * CrossCurrentActivity instead. RequestLocationPermission chooses between the system prompt, app
 * settings and location settings based on permission and GPS state.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Provider;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using System;

namespace ALNOVEX.Shell.Droid
{
    public class DeviceConfigHandler : IDeviceConfigHandler
    {
        private static Context _context;

        public static void Init(Context context)
        {
            // A null context falls back to the application context from CrossCurrentActivity.
            if (context == null)
            {
                _context = Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext;
            }
            else
            {
                _context = context;
            }
        }

        public void RequestLocationPermission()
        {
            // Requires the context given to Init to be an Activity, since this cast and the
            // permission request need one.
            var activity = (Activity)_context;
            var screen = activity.FindViewById(Android.Resource.Id.Content);
            var permission = ContextCompat.CheckSelfPermission(_context, Manifest.Permission.AccessFineLocation);

            LocationManager locationManager = (LocationManager)_context.GetSystemService(Context.LocationService);
            bool gpsEnabled = false;
            // Only the GPS provider counts here, unlike IsLocationEnabled, which also accepts the
            // network provider.
            gpsEnabled = locationManager.IsProviderEnabled(LocationManager.GpsProvider);
            if (permission != Permission.Granted)
            {
                // If no rationale is needed, the system prompt is shown (request code 0, location).
                // Otherwise the user is sent to the app's settings page.
                if (!ActivityCompat.ShouldShowRequestPermissionRationale(activity, Manifest.Permission.AccessFineLocation))
                {
                    ActivityCompat.RequestPermissions(activity, new[] { Manifest.Permission.AccessFineLocation },
                    0);
                }
                else
                {
                    GoToAppSettings();
                }
            }
            else if (!gpsEnabled)
            {
                // Permission is granted but GPS is off, so the user is sent to location settings.
                // When both are in place, nothing happens.
                GoToDeviceLocationSettings();
            }
        }

        public void DisplayMessage(string message)
        {
            var alert = new AlertDialog.Builder(_context);
            alert.SetTitle("Location is required");
            alert.SetMessage(message);
            // Pressing Ok opens the app's settings page, and the dialog offers no other button.
            alert.SetPositiveButton("Ok", (sender, e) =>
            {
                GoToAppSettings();
            });
            alert.Show();
        }

        public bool GoToAppSettings()
        {
            try
            {
                var intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings,
                           Android.Net.Uri.Parse("package:" + Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext.PackageName));
                // NewTask is needed because the activity is started from the application context
                // rather than from an Activity.
                intent.AddFlags(ActivityFlags.NewTask);
                Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext
                    .StartActivity(intent);
                return true;
            }
            catch (Exception)
            {
                // Any failure to build or start the intent is reported as false rather than
                // thrown.
                return false;
            }
        }

        public bool IsLocationEnabled()
        {
            LocationManager locationManager = (LocationManager)Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext.GetSystemService(Context.LocationService);
            return locationManager.IsProviderEnabled(LocationManager.GpsProvider) ||
                   locationManager.IsProviderEnabled(LocationManager.NetworkProvider);
        }

        public bool GoToDeviceLocationSettings()
        {
            try
            {
                Intent settingsIntent = new Intent();
                settingsIntent.SetAction(Settings.ActionLocationSourceSettings);
                settingsIntent.AddFlags(ActivityFlags.NewTask);
                Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext.
                    StartActivity(settingsIntent);
                return true;
            }
            catch (ActivityNotFoundException e)
            {
                // Only a missing settings activity is caught and logged; other exceptions
                // propagate to the caller.
                Console.WriteLine("DeviceConfigHandler: ActivityNotFoundException: " + e.Message);
                return false;
            }
        }

        public bool IsLocationPermissionGranted()
        {
            return ContextCompat.CheckSelfPermission(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext, Android.Manifest.Permission.AccessFineLocation) ==
               Android.Content.PM.Permission.Granted;
        }

        public bool IsLocationPermissionDenied()
        {
            // Compares the values as integers and returns the exact negation of
            // IsLocationPermissionGranted.
            return (int)ContextCompat.CheckSelfPermission(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext, Android.Manifest.Permission.AccessFineLocation) != (int)Android.Content.PM.Permission.Granted;
        }
    }
}
