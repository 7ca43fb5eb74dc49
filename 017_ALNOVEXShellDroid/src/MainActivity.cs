/*
 * Hosts the Forms app as the launcher activity. OnCreate initializes the plugin and renderer
 * libraries, loads the Prism App, then creates the notification channel and applies the
 * orientation setting from app properties. Most handlers resolve shared services from the App's
 * container, so they rely on LoadApplication having run. Notification taps become NavigationEvent
 * messages, permission results are routed by request code, and focus changes are published as
 * AppHasFocusEvent.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Views;
using System.IO;
using ALNOVEX.Shell;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Plugin.CurrentActivity;
using Plugin.Fingerprint;
using System;
using ALNOVEX.Shell.Droid.Services;
using System.Collections.Generic;
using Prism;
using Prism.Ioc;
using ALNOVEX.Mobile.SessionTracking.Utilities.Android.UserNotifications;
using Xamarin.Forms;
using Rg.Plugins.Popup;
using Xam.Plugin.WebView.Droid;
using FFImageLoading.Forms.Platform;
using Xamarin.Essentials;
using ALNOVEX.Shell.Logging;
using Acr.UserDialogs;
using FFImageLoading;
using FFImageLoading.Config;
using ALNOVEX.Mobile.SessionTracking.Utilities;
using Prism.Navigation;
using PanCardView.Droid;
using Prism.AppModel;
using Prism.Events;
using ALNOVEX.Mobile.SessionTracker.Models.Events;
using ALNOVEX.Mobile.FitApp.OnBoarding.Model;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.DORREZO.ResourceLibrary.ViewModels;
using AndroidX.Core.Content;
using Android.Provider;
using Xamarin.Forms.Platform.Android;
using ALNOVEX.Shell.Droid.helpers;
using Java.IO;

namespace ALNOVEX.Shell.Droid
{
    /// <summary>
    /// SingleTop makes a notification tap reuse the running instance and arrive through
    /// OnNewIntent. The portrait lock here can be overridden by InitializeOrientation.
    /// </summary>
    [Activity(Label = "@string/ApplicationName", Icon = "@mipmap/ic_launcher", Theme = "@style/SplashTheme", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class MainActivity : FormsAppCompatActivity
    {
        AppDomain currentDomain = AppDomain.CurrentDomain;

        INavigationService _navigationService;

        /// <summary>
        /// Resolved lazily from the App container; OnWindowFocusChanged and SendEventToNavigate
        /// both assign it, so either one may fill it first.
        /// </summary>
        public IEventAggregator _eventAggregator { get; set; }

        /// <summary>
        /// The window feature request and the switch from the splash theme to MainTheme come before
        /// base.OnCreate, because both must be applied before any content view exists.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            PDFHelper.Init(this);
            Window.RequestFeature(WindowFeatures.ActionBar);
            SetTheme(Resource.Style.MainTheme);

            base.OnCreate(savedInstanceState);

            DeviceDisplay_Android.Init(this);
            UserNotificationService.Initialize();
            FormsWebViewRenderer.Initialize(); // xam view
            Popup.Init(this, savedInstanceState); //rg popup
            // Forms flags take effect only when they are set before Forms.Init.
            Forms.SetFlags(new string[1] { "FastRenderers_Experimental" });
            Forms.Init(this, savedInstanceState);
            new Xamarin.CommunityToolkit.Initializer.XCTInitCaller().CallInit();
            CachedImageRenderer.Init(true);
            ImageService.Instance.Initialize(new FFImageLoading.Config.Configuration() { Logger = new DebugLogger() });
            UserDialogs.Init(this);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            MyLocation_Android.Init(this);
            TrackerService.Init(this);
            DeviceConfigHandler.Init(this);
            CardsViewRenderer.Preserve();//panview
            PDFHandler_Android.Init(this);
            UserNotificationPermissions.Init(this);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            currentDomain.UnhandledException += HandleExceptions;
            
            // This must come before the two calls below, which resolve services from this App's
            // container and read its Properties.
            LoadApplication(new App(new AndroidInitializer()));
            InitializeUserNotification();
            InitializeOrientation();
        }

        
        /// <summary>
        /// Clears the stored NavigatingToPage marker on every back press, then finds the page
        /// currently shown inside MainPage's navigation hierarchy.
        /// </summary>
        public override void OnBackPressed()
        {
            IApplicationStore applicationStore = ((PrismApplicationBase)Xamarin.Forms.Application.Current).Container.Resolve(typeof(IApplicationStore)) as IApplicationStore;
            applicationStore.Properties["NavigatingToPage"] = null;

            Xamarin.Forms.Page page = null;
            if ((App)Xamarin.Forms.Application.Current != null && ((App)Xamarin.Forms.Application.Current).MainPage != null)
            {
                page = Prism.Common.PageUtilities.GetCurrentPage(((App)Xamarin.Forms.Application.Current).MainPage);
            }

            // Pages are matched by class-name string, so renaming one of these top-level pages
            // restores normal back behaviour for it, and a null page falls through to base. The
            // home-category intent sends the app to the background instead of popping or
            // finishing.
            if (page?.GetType().Name == "ResourceLibraryLandingPage" || page?.GetType().Name == "LandingPage" || page?.GetType().Name == "FitnessLoginPage" || page?.GetType().Name == "NotificationsPage" || page?.GetType().Name == "DigitalWorkoutsLandingPage")
            {
                Intent a = new Intent(Intent.ActionMain);
                a.AddFlags(ActivityFlags.ClearTop);
                a.AddFlags(ActivityFlags.SingleTop);
                a.AddCategory(Intent.CategoryHome);
                StartActivity(a);
            }
            else
            {
                base.OnBackPressed();
            }
        }

        protected override void OnDestroy()
        {
            // Only the top-level files in Downloads/tempPdfFolder are deleted, and only when the
            // folder exists and external read permission is granted.
            string pdfFolderPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads)?.ToString() + "/tempPdfFolder";
            var permission = "android.permission.READ_EXTERNAL_STORAGE";
            if (System.IO.Directory.Exists(pdfFolderPath) && ContextCompat.CheckSelfPermission(this, permission) == Permission.Granted)
            {
                string[] files = System.IO.Directory.GetFiles(pdfFolderPath, "*");
                if (files.Length > 0)
                {
                    for (int iCnt = 0; iCnt < files.Length; iCnt++)
                    {
                        System.IO.File.Delete(files[iCnt]);
                    }
                }
            }
            base.OnDestroy();
        }

        protected override void OnNewIntent(Intent intent)
        {
            // Tap extras are turned into a navigation event before base handling runs.
            SendEventToNavigate(intent);
            base.OnNewIntent(intent);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Forwarded first so Xamarin.Essentials can complete its own pending permission
            // requests.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            App app = (App)Xamarin.Forms.Application.Current;
            _navigationService = ((PrismApplicationBase)app).Container.Resolve(typeof(INavigationService)) as INavigationService;

            // The request codes must match the ones used by the callers that asked: 0 is location,
            // 2 photo timeline, 3 bundled PDF and 4 digital workouts PDF. For codes 0 to 3, a
            // denial or an empty result does nothing here.
            if (requestCode == 0 && grantResults.Length > 0 && grantResults[0] == Permission.Granted) // Permission for Location
            {
                (((PrismApplicationBase)app).Container.Resolve(typeof(IEventAggregator)) as IEventAggregator).GetEvent<LocationEnabledEvent>().Publish();
            }
            else if (requestCode == 2 && grantResults.Length > 0 && grantResults[0] == Permission.Granted) // Permission for Photo Timeline
            {
                string userHomePage = Xamarin.Forms.Application.Current.Properties["USER_HOME_PAGE"].ToString();
                // The leading slash makes this an absolute Prism navigation that rebuilds the
                // stack; for a USER_HOME_PAGE of Home, the path is
                // /FitnessMasterDetailPage/CustomNavigationPage/Home.
                string navigationPath = "/FitnessMasterDetailPage/CustomNavigationPage/" + userHomePage;
                _navigationService.NavigateAsync(navigationPath);
            }
            else if (requestCode == 3 && grantResults.Length > 0 && grantResults[0] == Permission.Granted) // Permission for PDF
            {
                OpenPdfFile(PDFHandler_Android.FileName);
            }
            else if (requestCode == 4) // Permission for Digital Workouts PDF
            {
                if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                {
                    // The handler is told true or false, so it handles both a grant and a denial
                    // itself.
                    ResourcePageViewModel._PDFHandler.OpenPDFAsync(true);
                }
                else
                {
                    ResourcePageViewModel._PDFHandler.OpenPDFAsync(false);
                }
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Publishes each focus gain as true and each loss as false; the aggregator is resolved
        /// here only if nothing has set it yet.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            if (_eventAggregator == null)
            {
                App app = (App)Xamarin.Forms.Application.Current;
                _eventAggregator = ((PrismApplicationBase)app).Container.Resolve<IEventAggregator>();
            }
            _eventAggregator.GetEvent<AppHasFocusEvent>().Publish(hasFocus);
        }

        /// <summary>
        /// Copies the named bundled asset into the app's external files directory, then asks
        /// another app to view it.
        /// </summary>
        private void OpenPdfFile(string fileName)
        {
            // This must equal the authority of a FileProvider declared in the manifest, or
            // GetUriForFile throws.
            var authorities = "FitnessMobileApp.fileprovider";
            string pdfPath = System.IO.Path.Combine(Android.App.Application.Context.GetExternalFilesDir("").AbsolutePath, @fileName);
            Stream inputStream = Assets.Open(fileName);
            using (Stream stream = System.IO.File.OpenWrite(pdfPath))
            {
                inputStream.CopyTo(stream);
            }
            Java.IO.File file = new Java.IO.File(pdfPath);
            var intent = new Intent(Intent.ActionView, FileProvider.GetUriForFile(this, authorities, file));
            // Without this flag, the viewing app cannot read the content URI; the flag grants it
            // temporary read access to this one file.
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            StartActivity(intent);
        }

        /// <summary>
        /// Logs the full exception text, including its stack trace, as a fatal entry through the
        /// file logger in the App container.
        /// </summary>
        private void HandleExceptions(object sender, UnhandledExceptionEventArgs e)
        {
            var filelogger = ((App)Xamarin.Forms.Application.Current).Container.Resolve<IFileLoggerService>();
            Exception ex = (Exception)e.ExceptionObject;
            filelogger.Fatal(ex.ToString());
        }

        private void InitializeUserNotification()
        {
            App app = (App)Xamarin.Forms.Application.Current;
            IApplicationStore applicationStore = ((PrismApplicationBase)app).Container.Resolve<IApplicationStore>();
            // The channel ID, name and description come from App properties, so a missing key
            // makes the indexer throw.
            UserNotificationService.CreateNotificationChannel(Xamarin.Forms.Application.Current.Properties["ANDROID_CHANNEL_ID"].ToString(), Xamarin.Forms.Application.Current.Properties["ANDROID_CHANNEL_NAME"].ToString(), Xamarin.Forms.Application.Current.Properties["ANDROID_CHANNEL_DESCRIPTION"].ToString(), Android.App.NotificationImportance.High);
        }

        private void InitializeOrientation()
        {
            App app = (App)Xamarin.Forms.Application.Current;
            IApplicationStore applicationStore = ((PrismApplicationBase)app).Container.Resolve<IApplicationStore>();

            // Switches to sensor-driven landscape only when ENABLE_LANDSCAPE is set and true;
            // otherwise the portrait lock stays.
            if (!string.IsNullOrEmpty(applicationStore.Properties["ENABLE_LANDSCAPE"].ToString()) && (bool)applicationStore.Properties["ENABLE_LANDSCAPE"] == true)
            {
                this.RequestedOrientation = ScreenOrientation.SensorLandscape;
            }
        }

        /// <summary>
        /// Intents without extras, or without a non-empty title extra, publish nothing.
        /// </summary>
        public void SendEventToNavigate(Intent intent)
        {
            App app = (App)Xamarin.Forms.Application.Current;
            IApplicationStore applicationStore = ((PrismApplicationBase)app).Container.Resolve<IApplicationStore>();

            _eventAggregator = ((PrismApplicationBase)app).Container.Resolve<IEventAggregator>();
            NavigationParameters navigationParameters = new NavigationParameters();
            var extras = intent.Extras;
            if (extras != null)
            {
                var title = extras.GetString("title");
                if (!string.IsNullOrEmpty(title))
                {
                    // Pause-expiring and leaving-vicinity notifications both lead to the
                    // USER_PAUSE_EXPIRING_NOTE_PAGE page, and goal-met ones lead to
                    // USER_GOAL_MET_NOTE_PAGE.
                    if (title.Equals(applicationStore.Properties["USER_PAUSE_EXPIRING_NOTE_TITLE"].ToString()) || (title.Equals(applicationStore.Properties["USER_LEAVING_VICINITY_NOTE_TITLE"].ToString())))
                    {
                        var pageId = applicationStore.Properties["USER_PAUSE_EXPIRING_NOTE_PAGE"].ToString();
                        navigationParameters.Add("pageId", pageId);
                    }
                    else if (title.Equals(applicationStore.Properties["USER_GOAL_MET_NOTE_TITLE"].ToString()))
                    {
                        var pageId = applicationStore.Properties["USER_GOAL_MET_NOTE_PAGE"].ToString();
                        navigationParameters.Add("pageId", pageId);
                    }
                    // Any other non-empty title still publishes, with empty parameters.
                    _eventAggregator.GetEvent<NavigationEvent>().Publish(new NativeEventArgs(navigationParameters));
                }
            }
        }
    }
}
