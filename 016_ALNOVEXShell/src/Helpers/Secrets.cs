/*
 * Collects the app's fixed settings as internal constants: service endpoints paired with their
 * authenticate endpoints, auth provider names, navigation paths, alert and notification text,
 * feature switches and session-tracking limits. The class has no methods or state, and other code
 * reads the values directly. Because they are const, each value is compiled into the code that
 * uses it, so a change reaches that code only when it is rebuilt.
 */
using System;
namespace ALNOVEX.Shell.Helpers
{
    /// <summary>
    /// Static, so it cannot be instantiated, and internal, so its constants are not part of the
    /// assembly's public surface.
    /// </summary>
    internal static class Secrets
    {
        /// <summary>
        /// The member endpoint ends with a slash, so text appended to it forms a new path segment;
        /// the auth endpoint on the same host is a separate constant.
        /// </summary>
        internal const string FITNESS_APP_MEMBER_URL = @"https://fitnessmember.api.wellnessco.example/FitnessAppMember/";
        internal const string FITNESS_APP_MEMBER_AUTH_URL = @"https://fitnessmember.api.wellnessco.example/authenticate/";

        /// <summary>
        /// Neither session-tracking address ends with a slash, unlike the member pair above, so a
        /// path appended to them needs its own leading separator.
        /// </summary>
        internal const string SESSION_TRACKING_URL = @"https://sessiontracking.api.wellnessco.example/FitnessSession";
        internal const string SESSION_TRACKING_AUTH_URL = @"https://sessiontracking.api.wellnessco.example/authenticate";

        internal const string APPCENTER_ANDROID_SECRET = @"<APPCENTER_ANDROID_SECRET>";
        internal const string APPCENTER_IOS_SECRET = @"<APPCENTER_IOS_SECRET>";

        /// <summary>
        /// Identity endpoints span two hosts: user info shares the host of IDENTITY_BASE_URL, while
        /// the token provider shares the host of MOBILE_IDENTITY_BASE_URL.
        /// </summary>
        internal const string IDENTITY_BASE_URL = @"https://identity.api.wellnessco.example";
        internal const string IDENTITY_USER_INFO_URL = @"https://identity.api.wellnessco.example/connect/userinfo";
        internal const string IDENTITY_TOKEN_PROVIDER_URL = @"https://mobileidentity.api.wellnessco.example/tokens";

        internal const string MOBILE_IDENTITY_BASE_URL = @"https://mobileidentity.api.wellnessco.example";
        internal const string FITNESS_APP_SEARCH_INFO_URL = @"https://fitnessmember.api.wellnessco.example/SearchInfo/";

        /// <summary>
        /// Both name the same provider, and INCENTIVES_AUTH_PROVIDER repeats it again; each is its
        /// own literal, so renaming the provider means editing all three.
        /// </summary>
        internal const string FITNESS_APP_MEMBER_AUTH_PROVIDER = @"BearerTokenAuthProvider";
        internal const string SESSION_TRACKING_AUTH_PROVIDER = @"BearerTokenAuthProvider";

        /// <summary>
        /// Its version segment is written v1.0, while NETWORK_SEARCH_URL and the other network
        /// search endpoints use v1, so neither form can be made from the other by appending a path.
        /// </summary>
        internal const string NETWORK_SEARCH_API_BASE_ADDRESS = @"https://networksearch.api.wellnessco.example/api/v1.0/";
        internal const string GOOGLE_MAPS_API_KEY = @"<GOOGLE_MAPS_API_KEY>";
        internal const string GOOGLE_MAPS_BASE_ADDRESS = @"https://maps.googleapis.com/maps/";

        internal const string IDENTITY_PROVIDER_URL = @"https://mobileidentity.api.wellnessco.example/authenticate";
        internal const string IDENTITY_PROVIDER_REGISTER_URL = @"https://mobileidentity.api.wellnessco.example/registration";
        internal const string IDENTITY_PROVIDER_API_KEY = @"<IDENTITY_PROVIDER_API_KEY>";

        internal const string IDENTITY_SERVER_TOKEN_URL = @"https://identity.api.wellnessco.example/connect/token";

        internal const string LOGO_CUSTOMIZATION_URL = @"https://customization.api.wellnessco.example";
        /// <summary>
        /// A marker value, not an address. WEB_LOADER_BACKGROUND_COLOR below is a six-digit hex RGB
        /// string with every channel at FF, which is white.
        /// </summary>
        internal const string TITLE_BAR_LOGO = @"TitleBarLogoNotVisible";
        internal const string WEB_LOADER_BACKGROUND_COLOR = "#FFFFFF";

        internal const string CLIENT_CUSTOMIZATION_CONTACT_US_URL = @"https://customization.api.wellnessco.example/BusinessInfo";
        internal const string CLIENT_CUSTOMIZATION_CONTACT_US_AUTH_URL = @"https://customization.api.wellnessco.example/authenticate";

        #region Resource Library URLs
        internal const string RL_BASE_URL = @"https://resourcelibrary.api.wellnessco.example/";
        /// <summary>
        /// Every web-view address in this region repeats this host as a literal instead of being
        /// built from it, so a host change means editing each one.
        /// </summary>
        internal const string RL_SITE_BASE_URL = "https://webview.api.wellnessco.example";

        internal const string RL_ROOT_URL = "https://webview.api.wellnessco.example/resourcelibrary/ashconnect_2/resources";
        /// <summary>
        /// Each resources address has a workouts twin that differs only in the collection segment,
        /// for the root, search results and details addresses.
        /// </summary>
        internal const string WORKOUTS_ROOT_URL = "https://webview.api.wellnessco.example/resourcelibrary/ashconnect_2/workouts";

        internal const string RL_SEARCH_RESULTS_URL = "https://webview.api.wellnessco.example/resourcelibrary/ashconnect_2/resources/results";
        internal const string WORKOUTS_SEARCH_RESULTS_URL = "https://webview.api.wellnessco.example/resourcelibrary/ashconnect_2/workouts/results";

        internal const string RL_LANDING_PAGE_URL = "https://contentportal.example/webview/resourcelibrary/";
        internal const string RL_LANDING_PAGE_NAME = "ResourceLibraryLandingPage";

        internal const string RL_SEARCH_RESULTS_PAGE_URL = "https://contentportal.example/webview/resourcelibrary/search";
        /// <summary>
        /// A navigation path rather than a web address: slash-separated page names from the root,
        /// ending with a slash.
        /// </summary>
        internal const string RL_NAVIGATE_BACK_URI = "/FitnessMasterDetailPage/CustomNavigationPage/";

        /// <summary>
        /// Details addresses end with a slash, so appending an item key such as abc gives
        /// .../resources/abc and .../workouts/abc.
        /// </summary>
        internal const string RL_DETAILS_PAGE_URL = "https://webview.api.wellnessco.example/resourcelibrary/ashconnect_2/resources/";
        internal const string WORKOUTS_DETAILS_PAGE_URL = "https://webview.api.wellnessco.example/resourcelibrary/ashconnect_2/workouts/";

        internal const string RL_PDF_SOURCE_URL = "https://api.memberportal.example/Tridion/SilverandFit/ExcludedProjectItems/WCMGenerated/";


        internal const string FOD_TOPIC_ID = "26-157508";
        internal const string RL_EBSCO_PAGE_URL = "https://webview.api.wellnessco.example/resourcelibrary/ashconnect_2/ebsco/";
        #endregion

        #region Privacy Statement
        /// <summary>
        /// The source address ends with the resource-id query key and an equals sign, so appending
        /// this parameter would give a query whose resource id is 4; the terms parameter below is
        /// also 4.
        /// </summary>
        internal const int PRIVACYSTATEMENT_TRIDION_RESOURCE_PARAMETER = 4;
        internal const string PRIVACYSTATEMENT_SOURCE_URL = @"https://customerservice.api.wellnessco.example/site-content/privacy-statement?TridionResourceId=";
        internal const string HTML_CONTENT_REPLACE_KEY = "EmpoweredDecisionPrivacyHTMLContent";
        #endregion

        #region Terms and Conditions
        internal const string TERMS_PAGE_TITLE = "User Agreement";
        internal const int TERMS_TRIDION_RESOURCE_PARAMETER = 4;
        /// <summary>
        /// Host only, with no path or trailing slash; it is the same host as the privacy statement
        /// source.
        /// </summary>
        internal const string TERMS_CUSTOMER_SERVICE_URL = @"https://customerservice.api.wellnessco.example";
        #endregion

        #region Network Search
        internal const string NETWORK_SEARCH_URL = @"https://networksearch.api.wellnessco.example/api/v1/locations";
        /// <summary>
        /// No unit appears in the name; the value is larger than the 403 used by the facility, map
        /// and geofence constants.
        /// </summary>
        internal const int LOCATION_RANGE_MAX = 4800;

        internal const string PLANSUMMARYPAGE_SOURCE_URL = @"https://memberportal.example/incentive/rewardplan";
        internal const string REWARDPAGE_SOURCE_URL = @"https://memberportal.example/incentive/webview/reward";
        /// <summary>
        /// Its host differs from the incentives region host only in letter case; DNS names ignore
        /// case, so both name the same host.
        /// </summary>
        internal const string REWARDS_URL = @"https://Incentive.api.wellnessco.example/HasRewardTag";

        internal const string NETWORKSEARCH_SOURCE_URL = @"https://amplify.ember.wellnessco.example/NetworkSearch/";

        internal const string USER_REVIEW_BASE_URL = @"https://networksearch.api.wellnessco.example/api/v1/MobileReviews/";
        internal const string NETWORK_SEARCH_BANNER_URL = "https://networksearch.api.wellnessco.example/api/v1/Clinics/";
        #endregion

        #region Session Tracker
        /// <summary>
        /// Negative, so it cannot equal any of the non-negative range values in this class, such as
        /// 403 or 4800.
        /// </summary>
        internal const int LOCATION_RANGE_INVALID = -99;
        /// <summary>
        /// LOCATION_RANGE_WITHIN_FACILITY, MAP_RADIUS and both SESSION_TRACKER_GEOFENCE constants
        /// all hold 403, but they are independent, so changing one leaves the others as they are.
        /// </summary>
        internal const int LOCATION_RANGE_WITHIN_FACILITY = 403;

        internal const string ENVIRONMENT = "PROD";
        internal const string NETWORK_SEARCH_ENVIRONMENT = "";
        /// <summary>
        /// A distance in meters, not a time; the time-based interval is
        /// SESSION_TRACKER_LOCATION_UPDATE_INTERVAL_MS.
        /// </summary>
        internal const int LOCATION_UPDATE_INTERVAL_METERS = 5;

        internal const int MAP_RADIUS = 403;

        /// <summary>
        /// Each note has an id, title, body and page name. The ids 101, 102 and 100 are distinct,
        /// and the leaving-vicinity note has no page constant.
        /// </summary>
        internal const int USER_PAUSE_EXPIRING_NOTE_ID = 101;
        internal const string USER_PAUSE_EXPIRING_NOTE_TITLE = "Pause Expiring";
        internal const string USER_PAUSE_EXPIRING_NOTE_BODY = "Your paused session is about to expire.";
        internal const string USER_PAUSE_EXPIRING_NOTE_PAGE = "SessionPausedPage";

        internal const int USER_GOAL_MET_NOTE_ID = 102;
        internal const string USER_GOAL_MET_NOTE_TITLE = "Congratulations!";
        /// <summary>
        /// The 30 in this text is literal and does not follow SESSION_TRACKER_THRESHOLD_MINS, which
        /// is also 30; the leaving-vicinity body repeats the same figure.
        /// </summary>
        internal const string USER_GOAL_MET_NOTE_BODY = "You've just reached your 30 minute goal!";
        internal const string USER_GOAL_MET_NOTE_PAGE = "SessionTimerPage";

        internal const int USER_LEAVING_VICINITY_NOTE_ID = 100;
        internal const string USER_LEAVING_VICINITY_NOTE_TITLE = "Goal Not Met";
        internal const string USER_LEAVING_VICINITY_NOTE_BODY = @"You haven't reached your 30 minute goal yet. Please return to your fitness center before time expires.";

        internal const string BENEFIT_CALL_LOCATION = "Login";
        internal const string BENEFIT_NAME = "None";
        #endregion

        #region Dummy User
        internal const string USER_CONTRACT_IDS = "";

        internal const string ANDROID_CHANNEL_ID = "ashconnect";
        internal const string ANDROID_CHANNEL_NAME = "ALNOVEXConnect";
        internal const string ANDROID_CHANNEL_DESCRIPTION = "ALNOVEXConnect Notifications";

        internal const bool HAS_INCENTIVES = false;
        #endregion

        #region Shell Environment
        /// <summary>
        /// Boolean switches are const, so branches on them are fixed at compile time and changing
        /// one needs a rebuild.
        /// </summary>
        internal const bool ENABLE_LANDSCAPE = false;
        internal const int LOW_DENSITY_SCREENS = 600;

        internal const string NO_INTERNET_ALERT_TITLE = "No Internet Connection";
        internal const string NO_INTERNET_ALERT_BODY = "Please check your internet connection and try again.";
        internal const string NO_INTERNET_ALERT_ACKNOWKLEGEMENT = "OK";

        /// <summary>
        /// Navigation paths are absolute, slash-separated page names. The login target equals
        /// TERMS_PAGE_ACCEPT_NAVIGATE_PATH, and USER_FEEDBACK_PAGE extends it by one segment.
        /// </summary>
        internal const string NAVIGATION_KEY_ON_SUCCESSFUL_LOGIN = "/FitnessMasterDetailPage/CustomNavigationPage/SessionHomePage";
        internal const string NAVIGATION_KEY_ON_SUCCESSFUL_LOGIN_FIRST_TIME = "/OnBoardWelcomePage";
        internal const string NAVIGATION_KEY_ON_SUCCESSFUL_LOGOUT = "/CustomNavigationPage/FitnessLoginPage";

        internal const string TERMS_PAGE_ACCEPT_NAVIGATE_PATH = "/FitnessMasterDetailPage/CustomNavigationPage/SessionHomePage";

        internal const string USER_FEEDBACK_PAGE = "/FitnessMasterDetailPage/CustomNavigationPage/SessionHomePage/UserFeedbackPage";
        internal const string SESSION_TIMER_NAVIGATION = "";
        /// <summary>
        /// The _LOGIN variants hold full paths under the same master-detail prefix as the login
        /// target.
        /// </summary>
        internal const string SESSION_TIMER_NAVIGATION_LOGIN = "/FitnessMasterDetailPage/CustomNavigationPage/SessionTimerPage";
        internal const string SESSION_HISTORY_PAGE_NAVIGATION = "";
        internal const string SESSION_PAUSED_PAGE = "";
        internal const string SESSION_PAUSED_PAGE_LOGIN = "/FitnessMasterDetailPage/CustomNavigationPage/SessionPausedPage";
        /// <summary>
        /// A bare page name with no leading slash, unlike the paths above; its paired title text is
        /// "Contact Us".
        /// </summary>
        internal const string CONTACT_US_PAGE = "ProgramSelectPage";
        internal const string PROGRAM_SELECTION_TITLE = "Contact Us";
        internal const string ALNOVEX_FITNESS_LOGOUT_PAGE = "/FitnessLoginPage";
        internal const string NO_INTERNET_PAGE = "";
        internal const string NO_INTERNET_PAGE_LOGIN = "/NoInternetConnectionPage";
        internal const string NETWORK_SEARCH_PAGE = "";

        internal const string APP_NAME = "ALNOVEXConnect";
        internal const string APP_CONNECTIVITY_CHECK_URL = "https://www.google.com";
        internal const int APP_CONNECTIVITY_CHECK_TIMEOUT = 10000;

        /// <summary>
        /// The counts here are repeated as literals inside the info texts below, so a changed count
        /// must be edited in both places.
        /// </summary>
        internal const string FITNESS_CENTER_COUNT_TEXT = "40,000+ Fitness Centers";
        internal const string FITNESS_CENTER_COUNT_SF_TEXT = "18,000+ Fitness Centers";

        internal const string FITNESS_CENTER_INFO_TEXT = "With over 40,000 fitness centers and select YMCAs nationwide, you'll be able to find a workout spot just about anywhere.";

        internal const string FITNESS_CENTER_INFO_SF_TEXT = "Access over 18,000+ fitness centers and select YMCAs nationwide.";

        internal const string RESOURCE_LIBRARY_VIDEO_INFO_TEXT = "Access 5,500+ On-demand workout videos and other health content for every muscle and every emotion - whenever, wherever.";

        internal const bool FORCE_ONBOARDING = false;
        internal const bool PROMPT_OPTIONAL_UPDATE = false;

        internal const string OPTIONAL_VERSION_UPDATE_TITLE = "Update Available";
        internal const string OPTIONAL_VERSION_UPDATE_BODY = "There is a new version of ALNOVEXConnect available. Please update to continue.";
        internal const string OPTIONAL_VERSION_UPDATE_CANCEL = "Later";
        internal const string OPTIONAL_VERSION_UPDATE_APPROVE = "Update Now";

        internal const string FORCED_VERSION_UPDATE_TITLE = "Update Available";
        internal const string FORCED_VERSION_UPDATE_BODY = "There is a new version of ALNOVEXConnect available.";
        internal const string FORCED_VERSION_UPDATE_APPROVE = "Update";

        internal const string LOG_OUT_ALERT_TITLE = "Logout";
        internal const string LOG_OUT_ALERT_BODY = @"Would you like to log out?";
        internal const string LOG_OUT_ALERT_APPROVE = "Yes";
        internal const string LOG_OUT_ALERT_DECLINE = "No";

        internal const string NOTIFICATIONS_CAPTION = "Be notified if you leave the fitness center before you meet your goal, or when you successfully complete your workout.";
        internal const bool SHOWLOADER = false;

        #endregion

        #region Incentives

        internal const string INCENTIVES_AUTH_URL = @"https://incentive.api.wellnessco.example/authenticate";
        internal const string INCENTIVE_PLANS_URL = @"https://incentive.api.wellnessco.example/plans";

        internal const string INCENTIVES_AUTH_PROVIDER = "BearerTokenAuthProvider";
        #endregion

        #region ExerciseRewards

        internal const string EXERCISE_REWARDS_USER_URL = @"https://api.rewardsportal.example/api/user";

        #endregion

        /// <summary>
        /// Session limits are in minutes: 360 is a 6-hour cap, the 30-minute threshold is one
        /// twelfth of it, and pauses are capped at 5. The location interval of 5000 ms is 5
        /// seconds.
        /// </summary>
        internal const int SESSION_TRACKER_MAX_SESSION_MINS = 360;
        internal const int SESSION_TRACKER_MAX_PAUSE_MINS = 5;
        internal const int SESSION_TRACKER_THRESHOLD_MINS = 30;
        internal const int SESSION_TRACKER_LOCATION_UPDATE_INTERVAL_MS = 5000;
        internal const int SESSION_TRACKER_GEOFENCE_LIMIT_METERS = 403;
        internal const int SESSION_TRACKER_GEOFENCE_CHECKPOINT_MTS = 403;

        #region Contact Us API
        internal const string DEFAULT_CONTACT_US_URL = @"https://customization.api.wellnessco.example/DefaultBusinessInfo";
        #endregion
    }
}
