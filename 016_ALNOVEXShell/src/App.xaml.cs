/*
 * Bootstraps the Prism/Xamarin.Forms application. Before OnInitialized runs, Prism initializes the
 * modules listed in ConfigureModuleCatalog. At startup the app then loads a per-platform
 * stylesheet and fills the Properties dictionary with endpoints, navigation paths, texts and
 * tuning values that the modules read by key. It also wires an offline redirect, registers one
 * shared main navigation template and navigates to the splash page. The App_PageAppearing handler
 * and InternetIsBack share Properties["LastPage"]: the first records which page was left for the
 * no-internet page, and the second returns to it. The lifecycle overrides start App Center with
 * crash-log attachments, publish an exit event on sleep, and renew the account context on resume
 * before rechecking the app version.
 */
using Acr.UserDialogs;
using ALNOVEX.DORREZO.ResourceLibrary;
using ALNOVEX.DORREZO.ResourceLibrary.Events;
using ALNOVEX.Mobile.AppVersionChecker;
using ALNOVEX.Mobile.AppVersionChecker.Services;
using ALNOVEX.Mobile.CustomerService;
using ALNOVEX.Mobile.FitApp.OnBoarding;
using ALNOVEX.Mobile.FitApp.UserProfile;
using ALNOVEX.Mobile.HealthDataManager;
using ALNOVEX.Mobile.NetworkSearch.Components;
using ALNOVEX.Mobile.SessionTracker;
using ALNOVEX.Mobile.SessionTracking.Services;
using ALNOVEX.Mobile.SessionTracking.Services.Helpers;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using ALNOVEX.Mobile.UserReview;
using ALNOVEX.MobileIdentity;
using ALNOVEX.MobileTemplate.Models;
using ALNOVEX.MobileTemplate.Templates.MainNavigation;
using ALNOVEX.NetworkSearch.Mobile;
using ALNOVEX.Shell.Helpers;
using ALNOVEX.Shell.Modules;
using FFImageLoading;
using FFImageLoading.Config;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Plugin.Fingerprint.Abstractions;
using Prism;
using Prism.AppModel;
using Prism.DryIoc;
using Prism.Events;
using Prism.Ioc;
using Prism.Logging;
using Prism.Modularity;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALNOVEX.Incentive.Mobile.Module;
using ALNOVEX.Mobile.Common;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.Multilingual;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Shell
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : PrismApplication
    {
        public static string _memberId { get; set; }
        /// <summary>
        /// Chains to the initializer constructor with null, so no platform-specific container
        /// registrations are added.
        /// </summary>
        public App() : this(null) { }
        /// <summary>
        /// Compared with the page's runtime class name, exactly and case-sensitively. A page is
        /// redirected when offline only if its type name is in this list, so a renamed page class
        /// must be renamed here too.
        /// </summary>
        readonly string[] PAGES_REQUIRING_NETWORK_CONNECTION = { "RewardPage", "PlanSummaryPage", "NetworkSearchPage", "DashboardPage", "ResourceLibraryLandingPage", "DigitalWorkoutsLandingPage" };

        /// <summary>
        /// The true argument has Prism make the container back Xamarin.Forms' DependencyService, so
        /// both resolve the same registrations.
        /// </summary>
        public App(IPlatformInitializer initializer) : base(initializer, true) { }

        /// <summary>
        /// Prism calls this after the modules from ConfigureModuleCatalog are initialized, so their
        /// services can already be resolved here. Being async void, nothing waits for the final
        /// navigation, and an exception after the await is not returned to a caller.
        /// </summary>
        protected override async void OnInitialized()
        {
            // Runs first so the resources defined in App.xaml exist before the stylesheet is added
            // to the same Resources dictionary.
            InitializeComponent();

            AddAppStyleSheet();

            //Register core application settings here
            RegisterAppSettings();

            // The offline redirect and the return from the no-internet page.
            PageAppearing += App_PageAppearing;
            // The event's bool payload is ignored. Any publish of InternetIsBackEvent sends the
            // app back to the page recorded in LastPage.
            Container.Resolve<IEventAggregator>().GetEvent<Model.Events.InternetIsBackEvent>().Subscribe(InternetIsBack);
            // Pages with the main navigation template take it from the container.
            ((IContainerRegistry)Container).RegisterInstance(GetMainNavTemplateControl());

            // A new Guid makes the cacheKey parameter different on every launch, so the splash
            // page never receives the same value twice.
            await NavigationService.NavigateAsync("SplashPage?cacheKey=" + Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Raised for every page that appears anywhere in the app, so the check stays cheap: one
        /// name lookup and one connectivity read.
        /// </summary>
        private async void App_PageAppearing(object sender, Page e)
        {
            var page = e.GetType().Name;
            // Only NetworkAccess.Internet counts as online, so ConstrainedInternet, Local and None
            // all redirect. For example, DashboardPage appearing while NetworkAccess is Local is
            // sent to the no-internet page, while an unlisted page appears normally whatever the
            // connectivity.
            if (PAGES_REQUIRING_NETWORK_CONNECTION.Contains(page) && Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                // Records the page by its class name, which InternetIsBack later uses as a
                // navigation segment.
                Properties["LastPage"] = page;

                // Being async void, the redirect finishes after the handler returns, while the
                // listed page is already appearing.
                await NavigationService.NavigateAsync("CustomNavigationPage/NoInternetConnectionPage");
            }
        }

        /// <summary>
        /// Undoes the offline redirect by navigating to the page App_PageAppearing recorded.
        /// </summary>
        private void InternetIsBack(bool obj)
        {
            #region pagebase

            // For example, "DashboardPage" stored by the offline redirect yields the path
            // "CustomNavigationPage/DashboardPage" below.
            var pageName = Properties["LastPage"].ToString();

            // The event may be published off the UI thread, so the navigation is queued onto the
            // main thread and not awaited. The lambda captures the local pageName, so overwriting
            // LastPage on the next line does not change where it goes.
            MainThread.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync($"CustomNavigationPage/{pageName}"));

            // Runs before the queued navigation, which already holds its own copy of the page
            // name.
            Properties["LastPage"] = "NoInternetConnectionPage";

            #endregion
        }

        /// <summary>
        /// The names are embedded-resource names (default namespace, folder and file name), so
        /// moving or renaming a css file needs the same change here. Every platform other than iOS
        /// gets the Android sheet.
        /// </summary>
        private void AddAppStyleSheet()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                Resources.Add(StyleSheet.FromAssemblyResource(GetType().Assembly, "ALNOVEX.Shell.Resources.style_iOS.css"));
            }
            else
            {
                Resources.Add(StyleSheet.FromAssemblyResource(GetType().Assembly, "ALNOVEX.Shell.Resources.style_Android.css"));
            }
        }

        /// <summary>
        /// Application.Properties holds object values. Strings, bools, null and the Secrets members
        /// all go in here, so each reader has to cast to the type stored under its key. These are
        /// assigned on every launch, so they replace any value the dictionary kept from an earlier
        /// run. Keys are matched by exact string, which means a key must be spelled identically
        /// wherever it is read.
        /// </summary>
        private void RegisterAppSettings()
        {
            Properties["NETWORK_SEARCH_URL"] = "https://networksearch.api.example/api/v1/locations";
            Properties["SESSION_TRACKING_URL"] = "https://sessiontracking.api.example/FitnessSession";
            Properties["SESSION_TRACKING_AUTH_URL"] = "https://sessiontracking.api.example/authenticate";
            Properties["SESSION_TRACKING_AUTH_PROVIDER"] = "BearerTokenAuthProvider";
            Properties["IDENTITY_SERVER_TOKEN_URL"] = "https://identity.api.example/connect/token";
            Properties["IDENTITY_GRANT_TYPE"] = "password";
            Properties["IDENTITY_CLIENT_ID"] = "YOUR_IDENTITY_CLIENT_ID";
            Properties["IDENTITY_CLIENT_SECRET"] = "YOUR_IDENTITY_CLIENT_SECRET";
            Properties["IDENTITY_SCOPE"] = "openid";
            Properties["IDENTITY_USER_NAME"] = "YOUR_IDENTITY_USER_NAME";
            Properties["IDENTITY_USER_PASSWORD"] = "YOUR_IDENTITY_USER_PASSWORD";
            Properties["NETWORK_SEARCH_BANNER_URL"] = "https://networksearch.api.example/api/v1/Clinics/";
            Properties["INCENTIVE_PLANS_URL"] = "https://incentive.api.example/plans";
            Properties["REWARDS_URL"] = "https://Incentive.api.example/HasRewardTag";
            Properties["INCENTIVES_AUTH_URL"] = "https://incentive.api.example/authenticate";
            Properties["INCENTIVES_AUTH_PROVIDER"] = "BearerTokenAuthProvider";
            Properties["PLANSUMMARYPAGE_SOURCE_URL"] = "https://rewards-portal.example/incentive/rewardplan";
            Properties["SESSION_TRACKER_GEOFENCE_LIMIT_METERS"] = Secrets.SESSION_TRACKER_GEOFENCE_LIMIT_METERS;
            Properties["SESSION_TRACKER_GEOFENCE_CHECKPOINT_MTS"] = Secrets.SESSION_TRACKER_GEOFENCE_CHECKPOINT_MTS;
            // The 30-minute threshold here is also written into the goal notification texts below;
            // change them together.
            Properties["SESSION_TRACKER_THRESHOLD_MINS"] = Secrets.SESSION_TRACKER_THRESHOLD_MINS;
            Properties["SESSION_TRACKER_MAX_PAUSE_MINS"] = Secrets.SESSION_TRACKER_MAX_PAUSE_MINS;
            Properties["SESSION_TRACKER_MAX_SESSION_MINS"] = Secrets.SESSION_TRACKER_MAX_SESSION_MINS;
            Properties["LOCATION_UPDATE_INTERVAL_METERS"] = Secrets.LOCATION_UPDATE_INTERVAL_METERS;
            Properties["LOCATION_RANGE_WITHIN_FACILITY"] = Secrets.LOCATION_RANGE_WITHIN_FACILITY;
            Properties["LOCATION_RANGE_INVALID"] = Secrets.LOCATION_RANGE_INVALID;
            Properties["LOCATION_RANGE_MAX"] = Secrets.LOCATION_RANGE_MAX;
            Properties["MAP_RADIUS"] = Secrets.MAP_RADIUS;
            Properties["NETWORKSEARCH_SOURCE_URL"] = "https://amplify.ember.example/NetworkSearch/";
            Properties["NETWORK_SEARCH_ENVIRONMENT"] = "";
            Properties["NETWORK_SEARCH_PAGE"] = "";
            Properties["USER_CONTRACT_IDS"] = "";
            Properties["REWARDPAGE_SOURCE_URL"] = "https://rewards-portal.example/incentive/webview/reward";
            Properties["APP_CONNECTIVITY_CHECK_URL"] = "https://www.google.com";
            Properties["identityModule_settings_identityProvider_api_key"] = "YOUR_IDENTITY_PROVIDER_API_KEY";
            Properties["identityModule_settings_identityProviderAuthUrl"] = "https://mobileidentity.api.example/authenticate";
            Properties["identityModule_settings_identityProviderTokensUrl"] = "https://mobileidentity.api.example/tokens";
            Properties["CONTACT_US_PAGE"] = "ProgramSelectPage";
            Properties["MOBILE_IDENTITY_BASE_URL"] = "https://mobileidentity.api.example";
            Properties["IDENTITY_BASE_URL"] = "https://identity.api.example";
            Properties["identityModule_settings_identityProviderRegisterUrl"] = "https://mobileidentity.api.example/registration";
            // Paths beginning with "/" are absolute in Prism navigation: they replace the whole
            // navigation stack, so after login or logout the user cannot go back to the previous
            // pages.
            Properties["NAVIGATION_KEY_ON_SUCCESSFUL_LOGIN"] = "/FitnessMasterDetailPage/CustomNavigationPage/SessionHomePage";
            Properties["NAVIGATION_KEY_ON_SUCCESSFUL_LOGOUT"] = "/CustomNavigationPage/FitnessLoginPage";
            Properties["NAVIGATION_KEY_ON_SUCCESSFUL_LOGIN_FIRST_TIME"] = "/OnBoardWelcomePage";
            Properties["SESSION_TIMER_NAVIGATION_LOGIN"] = "/FitnessMasterDetailPage/CustomNavigationPage/SessionTimerPage";
            Properties["SESSION_PAUSED_PAGE_LOGIN"] = "/FitnessMasterDetailPage/CustomNavigationPage/SessionPausedPage";
            Properties["TERMS_CUSTOMER_SERVICE_URL"] = "https://customerservice.api.example";
            Properties["CONTACTUS_SOURCE_URL"] = "https://customerservice.api.example/site-content/contact-us";
            Properties["TERMS_TRIDION_RESOURCE_PARAMETER"] = Secrets.TERMS_TRIDION_RESOURCE_PARAMETER;
            Properties["TERMS_PAGE_ACCEPT_NAVIGATE_PATH"] = "/FitnessMasterDetailPage/CustomNavigationPage/SessionHomePage";
            Properties["TERMS_PAGE_TITLE"] = "User Agreement";
            Properties["SESSION_TIMER_NAVIGATION"] = "";
            Properties["SESSION_HISTORY_PAGE_NAVIGATION"] = "";
            Properties["SESSION_PAUSED_PAGE"] = "";
            Properties["SESSION_TRACKER_LOCATION_UPDATE_INTERVAL_MS"] = Secrets.SESSION_TRACKER_LOCATION_UPDATE_INTERVAL_MS;
            Properties["FITNESS_APP_MEMBER_AUTH_URL"] = "https://fitnessmember.api.example/authenticate/";
            Properties["FITNESS_APP_MEMBER_URL"] = "https://fitnessmember.api.example/FitnessAppMember/";
            Properties["FITNESS_APP_SEARCH_INFO_URL"] = "https://fitnessmember.api.example/SearchInfo/";
            Properties["FITNESS_APP_MEMBER_AUTH_PROVIDER"] = "BearerTokenAuthProvider";
            Properties["PRIVACYSTATEMENT_SOURCE_URL"] = "https://customerservice.api.example/site-content/privacy-statement?TridionResourceId=";
            Properties["PRIVACYSTATEMENT_TRIDION_RESOURCE_PARAMETER"] = Secrets.PRIVACYSTATEMENT_TRIDION_RESOURCE_PARAMETER;
            Properties["HTML_CONTENT_REPLACE_KEY"] = "EmpoweredDecisionPrivacyHTMLContent";
            Properties["WEB_LOADER_BACKGROUND_COLOR"] = "#FFFFFF";
            // Stored as bools, not strings, so readers must cast them to bool.
            Properties["FORCE_ONBOARDING"] = false;
            Properties["ENABLE_LANDSCAPE"] = false;
            // These four hold runtime state, not configuration. They are reset to empty on each
            // launch, so nothing recorded in a previous run carries over. LastPage is the value
            // the offline redirect and InternetIsBack share.
            Properties["ClosestFacilitiesList"] = string.Empty;
            Properties["CurrentFacility"] = string.Empty;
            Properties["CurrentPage"] = string.Empty;
            Properties["LastPage"] = string.Empty;
            Properties["LOW_DENSITY_SCREENS"] = Secrets.LOW_DENSITY_SCREENS;
            Properties["NO_INTERNET_ALERT_TITLE"] = "No Internet Connection";
            Properties["NO_INTERNET_ALERT_BODY"] = "Please check your internet connection and try again.";
            Properties["NO_INTERNET_ALERT_ACKNOWKLEGEMENT"] = "OK";
            Properties["LOG_OUT_ALERT_TITLE"] = "Logout";
            Properties["LOG_OUT_ALERT_BODY"] = "Would you like to log out?";
            Properties["LOG_OUT_ALERT_APPROVE"] = "Yes";
            Properties["LOG_OUT_ALERT_DECLINE"] = "No";
            Properties["ANDROID_CHANNEL_ID"] = "ashconnect";
            Properties["ANDROID_CHANNEL_NAME"] = "ALNOVEXConnect";
            Properties["ANDROID_CHANNEL_DESCRIPTION"] = "ALNOVEXConnect Notifications";
            Properties["USER_LEAVING_VICINITY_NOTE_ID"] = Secrets.USER_LEAVING_VICINITY_NOTE_ID;
            Properties["USER_LEAVING_VICINITY_NOTE_TITLE"] = "Goal Not Met";
            Properties["USER_LEAVING_VICINITY_NOTE_BODY"] = "You haven't reached your 30 minute goal yet. Please return to your fitness center before time expires.";
            Properties["USER_PAUSE_EXPIRING_NOTE_ID"] = Secrets.USER_PAUSE_EXPIRING_NOTE_ID;
            Properties["USER_PAUSE_EXPIRING_NOTE_TITLE"] = "Pause Expiring";
            Properties["USER_PAUSE_EXPIRING_NOTE_BODY"] = "Your paused session is about to expire.";
            // These page values are plain page names, not the absolute "/..." paths used by the
            // navigation keys above.
            Properties["USER_PAUSE_EXPIRING_NOTE_PAGE"] = "SessionPausedPage";
            Properties["USER_GOAL_MET_NOTE_ID"] = Secrets.USER_GOAL_MET_NOTE_ID;
            Properties["USER_GOAL_MET_NOTE_TITLE"] = "Congratulations!";
            Properties["USER_GOAL_MET_NOTE_BODY"] = "You've just reached your 30 minute goal!";
            Properties["USER_GOAL_MET_NOTE_PAGE"] = "SessionTimerPage";
            Properties["NOTIFICATIONS_CAPTION"] = "Be notified if you leave the fitness center before you meet your goal, or when you successfully complete your workout.";
            Properties["OPTIONAL_VERSION_UPDATE_TITLE"] = "Update Available";
            Properties["OPTIONAL_VERSION_UPDATE_BODY"] = "There is a new version of ALNOVEXConnect available. Please update to continue.";
            Properties["OPTIONAL_VERSION_UPDATE_APPROVE"] = "Update Now";
            Properties["OPTIONAL_VERSION_UPDATE_CANCEL"] = "Later";
            Properties["FORCED_VERSION_UPDATE_TITLE"] = "Update Available";
            Properties["FORCED_VERSION_UPDATE_BODY"] = "There is a new version of ALNOVEXConnect available.";
            Properties["FORCED_VERSION_UPDATE_APPROVE"] = "Update";
            Properties["EXERCISE_REWARDS_USER_URL"] = "https://api.activityprogram.example/api/user";
            Properties["LOGO_CUSTOMIZATION_URL"] = "https://customization.api.example";
            Properties["DorteVexBaseUrl"] = "https://customization.api.example";
            Properties["CustomizationAuthUrl"] = "/authenticate";
            Properties["CustomizationImageUrl"] = "/CustomLogo";
            Properties["BENEFIT_NAME"] = "None";
            Properties["CLIENT_CUSTOMIZATION_CONTACT_US_AUTH_URL"] = "https://customization.api.example/authenticate";
            Properties["DEFAULT_CONTACT_US_URL"] = "https://customization.api.example/DefaultBusinessInfo";
            Properties["CLIENT_CUSTOMIZATION_CONTACT_US_URL"] = "https://customization.api.example/BusinessInfo";
            Properties["TITLE_BAR_LOGO"] = "TitleBarLogoNotVisible";
            Properties["RL_LANDING_PAGE_NAME"] = "ResourceLibraryLandingPage";
            Properties["SHOWLOADER"] = true;
            Properties["RL_SEARCH_RESULTS_URL"] = "https://webview.api.example/resourcelibrary/ashconnect_2/resources/results";
            Properties["RL_DETAILS_PAGE_URL"] = "https://webview.api.example/resourcelibrary/ashconnect_2/resources/";
            Properties["RL_EBSCO_PAGE_URL"] = "https://webview.api.example/resourcelibrary/ashconnect_2/ebsco/";
            Properties["RL_ROOT_URL"] = "https://webview.api.example/resourcelibrary/ashconnect_2/resources";
            Properties["RL_PDF_SOURCE_URL"] = "https://api.rewards-portal.example/Tridion/SilverandFit/ExcludedProjectItems/WCMGenerated/";
            Properties["RL_SITE_BASE_URL"] = "https://webview.api.example";
            Properties["RL_NAVIGATE_BACK_URI"] = "/FitnessMasterDetailPage/CustomNavigationPage/";
            Properties["FOD_TOPIC_ID"] = "26-157508";
            Properties["RL_BASE_URL"] = "https://resourcelibrary.api.example/";
            Properties["WORKOUTS_ROOT_URL"] = "https://webview.api.example/resourcelibrary/ashconnect_2/workouts";
            Properties["WORKOUTS_SEARCH_RESULTS_URL"] = "https://webview.api.example/resourcelibrary/ashconnect_2/workouts/results";
            Properties["WORKOUTS_DETAILS_PAGE_URL"] = "https://webview.api.example/resourcelibrary/ashconnect_2/workouts/";
            Properties["ENVIRONMENT"] = "PROD";
            Properties["BENEFIT_CALL_LOCATION"] = "Login";
            Properties["PROMPT_OPTIONAL_UPDATE"] = false;
            Properties["FITNESS_CENTER_COUNT_TEXT"] = "40,000+ Fitness Centers";
            Properties["FITNESS_CENTER_COUNT_SF_TEXT"] = "18,000+ Fitness Centers";
            Properties["FITNESS_CENTER_INFO_TEXT"] = "With over 40,000 fitness centers and select YMCAs nationwide, you'll be able to find a workout spot just about anywhere.";
            Properties["FITNESS_CENTER_INFO_SF_TEXT"] = "Access over 18,000+ fitness centers and select YMCAs nationwide.";
            Properties["RESOURCE_LIBRARY_VIDEO_INFO_TEXT"] = "Access 5,500+ On-demand workout videos and other health content for every muscle and every emotion - whenever, wherever.";
            Properties["USER_REVIEW_BASE_URL"] = "https://networksearch.api.example/api/v1/MobileReviews/";
            Properties["IDENTITY_USER_INFO_URL"] = "https://identity.api.example/connect/userinfo";
            Properties["APP_NAME"] = "ALNOVEXConnect";
            Properties["USER_FEEDBACK_PAGE"] = "/FitnessMasterDetailPage/CustomNavigationPage/SessionHomePage/UserFeedbackPage";
            Properties["PROGRAM_SELECTION_TITLE"] = "Contact Us";
            Properties["HAS_INCENTIVES"] = false;
            Properties["networkSearch.urlParameters"] = null;

            RegisterAppSettingsLocationSearch();
        }


        /// <summary>
        /// Holds the location-search keys. It runs last in RegisterAppSettings, so these
        /// assignments land after all the others.
        /// </summary>
        private void RegisterAppSettingsLocationSearch()
        {
            Properties["GOOGLE_MAPS_BASE_ADDRESS"] = "https://maps.googleapis.com/maps/";
            Properties["GOOGLE_MAPS_API_KEY"] = "YOUR_GOOGLE_MAPS_API_KEY";
            Properties["NETWORK_SEARCH_API_BASE_ADDRESS"] = "https://networksearch.api.example/api/v1.0/";
        }

        /// <summary>
        /// WhenAvailable initializes each module at startup, not on first use, and modules without
        /// declared dependencies initialize in the order they are added here. The existing note on
        /// the template module depends on this order, so moving a line can change which services
        /// exist when a module initializes.
        /// </summary>
        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            moduleCatalog.AddModule<ALNOVEX.Mobile.NetworkSearch.Core.NetworkSearchCore>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<ALNOVEX.LogoModule.LogoServicesModule>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<AppVersionCheckerModule>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<SessionTracker>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<UserProfile>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<OnBoarding>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<MobileIncentiveModule>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<SessionTrackingServices>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<IdentityModule>(InitializationMode.WhenAvailable);
            // After the identity module (it resolves IAccountContext) and before the customer
            // service module (which adds its requirement to this one's service).
            moduleCatalog.AddModule<ALNOVEX.MobileTemplate.MobileTemplateModule>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<NetworkSearchMobileModule>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<Utilities>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<CustomerServiceModule>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<HealthDataManager>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<ResourceLibraryModule>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<Components>(InitializationMode.WhenAvailable);
            moduleCatalog.AddModule<UserReview>(InitializationMode.WhenAvailable);
        }

        protected override async void OnStart()
        {
            // Analytics and Crashes are started together. InitAppCenterTracking then initializes
            // the app's analytics service and installs the crash-attachment callback.
            AppCenter.Start(AppConstants.AppCenterStart, typeof(Analytics), typeof(Crashes));
            InitAppCenterTracking();

            var appVersionService = Container.Resolve<IAppVersionService>();
            // A true result is only written to the file log here. The check itself comes from the
            // version-checker module's IAppVersionService.
            if (await appVersionService.IsAppUpgradeNeededAsync())
            {
                Container.Resolve<IFileLoggerService>().Warn("OnStart - IsAppUpgradeNeededAsync returned true");
            }
        }

        /// <summary>
        /// Prism's base OnSleep passes the sleep to the current page, so it is skipped until a
        /// MainPage exists, for example if the app sleeps before the splash navigation ends.
        /// </summary>
        protected override void OnSleep()
        {
            if (Application.Current != null && (Application.Current as App)?.MainPage != null)
                base.OnSleep();

            // Published on every sleep, including when the base call was skipped, so subscribers
            // always learn the app went to the background.
            var eventAggregator = Container.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<AppExitEvent>().Publish(true);
        }

        /// <summary>
        /// Uses the same MainPage guard as OnSleep. Because RenewToken is awaited first, the
        /// version check runs only after renewal ends, and if renewal throws, this async void
        /// method stops before the check.
        /// </summary>
        protected override async void OnResume()
        {
            if (Application.Current != null && (Application.Current as App)?.MainPage != null)
                base.OnResume();

            await RenewToken();

            var appVersionService = Container.Resolve<IAppVersionService>();
            if (await appVersionService.IsAppUpgradeNeededAsync())
            {
                Container.Resolve<IFileLoggerService>().Warn("OnResume - IsAppUpgradeNeededAsync returned true");
            }
        }

        /// <summary>
        /// Returns Prism's DebugLogger, which writes log messages to debug output.
        /// </summary>
        private ILoggerFacade CreateLogger()
        {
            return new DebugLogger();
        }
        private void LogUnobservedTaskExceptions()
        {
            TaskScheduler.UnobservedTaskException +=
                (sender, e) =>
                {
                };
        }


        /// <summary>
        /// Marks IsResume in the application store before renewal starts, so it is already set
        /// while RenewAccountContextAsync runs. Nothing here sets it back to false.
        /// </summary>
        private async Task RenewToken()
        {
            Container.Resolve<IApplicationStore>().Properties["IsResume"] = true;

            await Container.Resolve<IAccountContextService>()?.RenewAccountContextAsync();
        }

        /// <summary>
        /// Builds the control with empty navigation and tab lists and a null final argument.
        /// Because OnInitialized registers the result with RegisterInstance, every page that
        /// resolves IMainNavTemplateControl gets this one object.
        /// </summary>
        private IMainNavTemplateControl GetMainNavTemplateControl()
        {
            IList<NavItem> navItems = new List<NavItem>();
            IList<TabItem> tabs = new List<TabItem>();

            return new MainNavTemplateControl(Container.Resolve<IEventAggregator>(),
                Container.Resolve<INavigationService>(),
                Container.Resolve<IDeviceInfoService>(),
                Container.Resolve<IFingerprint>(), navItems, tabs, null);
        }

        /// <summary>
        /// Each crash report sent to App Center gets the current file log attached.
        /// </summary>
        private void InitAppCenterTracking()
        {
            this.Container.Resolve<IAnalyticsService>().Initialize();
            // App Center calls this when it sends a crash report, not when the handler is set. The
            // logger factory is therefore resolved at that moment, and the whole log file is read
            // into memory.
            Crashes.GetErrorAttachments = (ErrorReport report) => {
                var fileloggerFactory = this.Container.Resolve<IFileLoggerFactory>();
                var path = fileloggerFactory.GetLogPath();
                var logBytes = File.ReadAllBytes(path);

                // Attached under the fixed name log.txt as text/plain, whatever the real log file
                // is called.
                return new[] { ErrorAttachmentLog.AttachmentWithBinary(logBytes, "log.txt", "text/plain") };
            };
        }
    }
}
