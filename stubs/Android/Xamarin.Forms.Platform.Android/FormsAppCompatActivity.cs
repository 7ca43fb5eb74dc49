// Stand-in for Xamarin.Forms.Platform.Android (not the real one): the activity that hosts a Forms application, and Forms.Init.
using System;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Hosts the Forms application: LoadApplication makes it current; start, stop and restart of the activity become
    /// the application's start, sleep and resume; back goes to the Forms page first.
    /// </summary>
    public class FormsAppCompatActivity : AppCompatActivity
    {
        private Application _application;
        private bool _started;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
            Xamarin.Forms.Application.SetCurrentApplication(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_application == null)
            {
                return;
            }
            if (!_started)
            {
                _started = true;
                _application.SendStart();
            }
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            _application?.SendResume();
        }

        protected override void OnStop()
        {
            base.OnStop();
            _application?.SendSleep();
        }

        /// <summary>The Forms page handles back first (a navigation page pops); otherwise the activity finishes.</summary>
        public override void OnBackPressed()
        {
            if (_application?.MainPage != null && _application.MainPage.SendBackButtonPressed())
            {
                return;
            }
            base.OnBackPressed();
        }
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        public static Context Context { get; private set; }
        public static string[] Flags { get; private set; } = new string[0];

        public static void SetFlags(params string[] flags)
        {
            Flags = flags ?? new string[0];
        }

        /// <summary>
        /// Registers the renderers and effects the loaded assemblies export. The device supplies the Forms platform
        /// services; if it has not, registration is left to the first renderer lookup.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            IsInitialized = true;
            Platform.RegisterExports();
        }
    }
}
