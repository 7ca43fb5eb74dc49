/*
 * Checks and prompts for fine location access on Android, combining the runtime permission state
 * with whether the GPS provider is turned on. The static context from Init is cast to an Activity
 * and used to build dialogs, so Init must receive an Activity before either public method runs.
 * DisplayLocationPermissions picks one of three outcomes: a plain dialog when GPS is off, the
 * system permission prompt, or a dialog that opens the app's settings page. IsLocationAllowed
 * reports the same two conditions as a single boolean.
 */
using Android.Content;
using Android.Locations;
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using Plugin.CurrentActivity;
using System.Linq;

namespace ALNOVEX.Shell.Droid.Services
{
    public class MyLocation_Android : IMyLocation
    {
        static Context _context;
        LocationManager _locationManager;
        public static void Init(Context context)
        {
            _context = context;
        }



        public void DisplayLocationPermissions()
        {
            Android.App.Activity activity = (Android.App.Activity)_context;
            bool hasPermission = AndroidX.Core.Content.ContextCompat.CheckSelfPermission(_context, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted;
            // "location" is the system service name for LocationManager.
            var locationManager = (LocationManager)_context.GetSystemService("location");

            // If location is not enabled, then have the user turn it on in global settings
            if (!locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                // GPS being off takes precedence: the permission is not requested in this case
                // even if it is missing.
                DisplayMessageWithoutAction("To access gyms around you, you'll need to enable location settings");
            }
            // If don't have permission, request from the device
            else if (!hasPermission)
            {
                bool showRationale = AndroidX.Core.App.ActivityCompat.ShouldShowRequestPermissionRationale(activity, Android.Manifest.Permission.AccessFineLocation);
                // If no rationale is needed, then the dialog asking for permission will show. Note that must still
                // handle the response in the Activity (OnRequestPermissionResult)
                if (!showRationale)
                {
                    // Request code 0 identifies this request in the Activity's permission result
                    // callback.
                    AndroidX.Core.App.ActivityCompat.RequestPermissions(activity, new string[] { Android.Manifest.Permission.AccessFineLocation }, 0);
                }
                // Otherwise display a message to let user know that they need to change the setting.
                else
                {
                    // When Android asks for a rationale, the dialog's Ok button opens this app's
                    // settings page instead of prompting again.
                    DisplayMessageWithAction("Location Services Disabled");
                }
            }
        }

        public bool IsLocationAllowed()
        {
            bool hasPermission = AndroidX.Core.Content.ContextCompat.CheckSelfPermission(_context, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted;
            
            var locationManager = (LocationManager)_context.GetSystemService("location");

            // notEnabled is true when the GPS provider is enabled, so the method returns true only
            // when GPS is on and the permission is granted.
            bool notEnabled = locationManager.IsProviderEnabled(LocationManager.GpsProvider);
            if (notEnabled && hasPermission)
            {
                return true;
            }
            else
            {
                return false;
            }
           
        }

        private void DisplayMessageWithAction(string message)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(_context);
            builder.SetTitle("Location is required");
            builder.SetMessage(message);
            builder.SetPositiveButton("Ok", (sender, e) =>
            {
                var settingsIntent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings, Android.Net.Uri.Parse("package:" + CrossCurrentActivity.Current.AppContext.PackageName));
                // NewTask is needed because the settings activity is started from the application
                // context rather than from an Activity.
                settingsIntent.AddFlags(ActivityFlags.NewTask);
                CrossCurrentActivity.Current.AppContext.StartActivity(settingsIntent);

            });
            builder.Show();
        }
        private void DisplayMessageWithoutAction(string message)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(_context);
            builder.SetTitle("Location is required");
            builder.SetMessage(message);
            // The Ok handler is empty, so this dialog only informs the user.
            builder.SetPositiveButton("Ok", (sender, e) => { });
            builder.Show();
        }


    }
}
