/*
 * Shows the splash theme while the app starts, then immediately starts MainActivity and finishes
 * itself. Pressing back from the main screen therefore does not return to the splash.
 */
using Android.App;
using Android.OS;
using AndroidX.AppCompat.App;

namespace ALNOVEX.Shell.Droid
{
    [Activity(Label = "@string/ApplicationName", Icon = "@mipmap/ic_launcher", Theme = "@style/SplashTheme")]

    public class SplashActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Start Main activity
            var intent = new Android.Content.Intent(Android.App.Application.Context, typeof(MainActivity));
            StartActivity(intent);
            Finish();
        }
    }
}
