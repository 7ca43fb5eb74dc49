/*
 * Holds the fixed page names, key strings and one-entry property dictionaries used for analytics
 * events, grouped by page in nested structs that hold only static fields and, in one case, a
 * nested enum. These values match the inputs of IAppCenterAnalyticsService: SetPageName takes a
 * page name, and SendEvent takes an EnumAnalyticEvent kind plus an optional string-to-string
 * dictionary. Fields named for ranges are labelled buckets only; nothing here measures a value or
 * picks a bucket, so callers choose the field. Each static dictionary is a single instance shared
 * by every caller, so entries added by one caller would be seen by all later uses.
 */
using System.Collections.Generic;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Model
{
    /// <summary>
    /// A static class cannot be instantiated, so every member is reached through the type name, for
    /// example AnalyticEventProperties.SessionTimerPage.PageName.
    /// </summary>
    public static class AnalyticEventProperties
    {
        /// <summary>
        /// Builds a one-entry dictionary only when both key and value are non-null and non-empty;
        /// otherwise it returns an empty dictionary, never null. Both parameters default to null,
        /// so CreateProperty() with no arguments gives an empty dictionary. Each call makes a new
        /// instance, unlike the shared static fields below, so the caller may add to it. For
        /// example, CreateProperty(NewsletterPage.IssueKey, "7") gives {"Reading Issue": "7"},
        /// while CreateProperty(NewsletterPage.IssueKey, "") gives {}.
        /// </summary>
        public static Dictionary<string, string> CreateProperty(string key=null, string value=null)
        {
            // A whitespace-only key or value passes this test, because IsNullOrEmpty rejects only
            // null and zero length.
            if (!string.IsNullOrEmpty(key)&&!string.IsNullOrEmpty(value))
            {
                return new Dictionary<string, string>() { { key, value } };
            }
            else
            {
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Each field's value names one six-hour span of the day. The four spans cover the whole
        /// day and share their edge times, so the field chosen for a start of exactly 06:00 depends
        /// on the caller.
        /// </summary>
        public struct SessionHomePage
        {
            public static readonly string PageName = "SessionHomePage";
            public static readonly Dictionary<string, string> StartSessionWithQuarter1 = new Dictionary<string, string>() { { "Session Started", "Between 00:00-06:00" } };
            public static readonly Dictionary<string, string> StartSessionWithQuarter2 = new Dictionary<string, string>() { { "Session Started", "Between 06:00-12:00" } };
            public static readonly Dictionary<string, string> StartSessionWithQuarter3 = new Dictionary<string, string>() { { "Session Started", "Between 12:00-18:00" } };
            public static readonly Dictionary<string, string> StartSessionWithQuarter4 = new Dictionary<string, string>() { { "Session Started", "Between 18:00-00:00" } };
        }
        /// <summary>
        /// The pause and end fields use the same five bucket labels plus an "Unknown range" label,
        /// told apart only by key: SessionPausedKey or SessionEndedKey. The key strings are exposed
        /// so callers can also build matching dictionaries with CreateProperty.
        /// </summary>
        public struct SessionTimerPage
        {
            public static readonly string PageName = "SessionTimerPage";
            public static readonly string SessionPausedKey = "Session Paused";
            public static readonly string SessionEndedKey = "Session Ended";
            /// <summary>
            /// Adjacent labels share their edge value, so 15 appears in both "Between 0-15" and
            /// "Between 15-30". No unit is stated, so the label text alone does not say which
            /// bucket an edge value belongs to.
            /// </summary>
            public static readonly Dictionary<string, string> PauseSessionWithRange1 = new Dictionary<string, string>() { { SessionPausedKey, "Between 0-15" } };
            public static readonly Dictionary<string, string> PauseSessionWithRange2 = new Dictionary<string, string>() { { SessionPausedKey, "Between 15-30" } };
            public static readonly Dictionary<string, string> PauseSessionWithRange3 = new Dictionary<string, string>() { { SessionPausedKey, "Between 30-45" } };
            public static readonly Dictionary<string, string> PauseSessionWithRange4 = new Dictionary<string, string>() { { SessionPausedKey, "Between 45-60" } };
            public static readonly Dictionary<string, string> PauseSessionWithGreatestRange = new Dictionary<string, string>() { { SessionPausedKey, "60+" } };
            public static readonly Dictionary<string, string> PauseSessionWithUnknownRange = new Dictionary<string, string>() { { SessionPausedKey, "Unknown range" } };

            /// <summary>
            /// These values mirror the pause fields one for one, from Range1 to Range4 and then
            /// GreatestRange and the unknown label. Changing the bucket edges of one set leaves the
            /// other set as it is unless both are edited.
            /// </summary>
            public static readonly Dictionary<string, string> EndSessionWithRange1 = new Dictionary<string, string>() { { SessionEndedKey, "Between 0-15" } };
            public static readonly Dictionary<string, string> EndSessionWithRange2 = new Dictionary<string, string>() { { SessionEndedKey, "Between 15-30" } };
            public static readonly Dictionary<string, string> EndSessionWithRange3 = new Dictionary<string, string>() { { SessionEndedKey, "Between 30-45" } };
            public static readonly Dictionary<string, string> EndSessionWithRange4 = new Dictionary<string, string>() { { SessionEndedKey, "Between 45-60" } };
            public static readonly Dictionary<string, string> EndSessionWithGreatestRange = new Dictionary<string, string>() { { SessionEndedKey, "60+" } };
            public static readonly Dictionary<string, string> EndSessionWithUnkownRange = new Dictionary<string, string>() { { SessionEndedKey, "Unknown range" } };
            /// <summary>
            /// A nested enum with Pause = 0 and End = 1. Because it is declared inside a struct, it
            /// is referenced as AnalyticEventProperties.SessionTimerPage.ActionTypes.
            /// </summary>
            public enum ActionTypes
            {
                Pause,
                End
            }
        }
        /// <summary>
        /// The last numbered resume bucket spans 4-5, half the width of the two before it. The key
        /// "Session Resumed" is written as a literal here, with no exposed key field.
        /// </summary>
        public struct SessionPausedPage
        {
            public static readonly string PageName = "SessionPausedPage";
            public static readonly Dictionary<string, string> ResumeSessionWithRange1 = new Dictionary<string, string>() { { "Session Resumed", "Between 0-2" } };
            public static readonly Dictionary<string, string> ResumeSessionWithRange2 = new Dictionary<string, string>() { { "Session Resumed", "Between 2-4" } };
            public static readonly Dictionary<string, string> ResumeSessionWithRange3 = new Dictionary<string, string>() { { "Session Resumed", "Between 4-5" } };
            public static readonly Dictionary<string, string> ResumeSessionWithGreatestRange = new Dictionary<string, string>() { { "Session Resumed", "5+" } };
            public static readonly Dictionary<string, string> ResumeSessionWithUnknownRange = new Dictionary<string, string>() { { "Session Resumed", "Unknown range" } };
        }
        /// <summary>
        /// The three selections share the key "RangeSelection", so each dictionary carries exactly
        /// one of Week, Month or Custom.
        /// </summary>
        public struct SessionHistoryPage
        {
            public static readonly string PageName = "SessionHistoryPage";
            public static readonly Dictionary<string, string> WeekHistorySelection = new Dictionary<string, string>() { { "RangeSelection", "Week" } };
            public static readonly Dictionary<string, string> MonthHistorySelection = new Dictionary<string, string>() { { "RangeSelection", "Month" } };
            public static readonly Dictionary<string, string> CustomHistorySelection = new Dictionary<string, string>() { { "RangeSelection", "Custom" } };

        }
        /// <summary>
        /// Only a key is exposed here; the issue value is supplied for each event, for example
        /// through CreateProperty(IssueKey, issue).
        /// </summary>
        public struct NewsletterPage
        {
            public static readonly string PageName = "NewsletterPage";
            public static readonly string IssueKey = "Reading Issue";
        }
        /// <summary>
        /// Both dictionaries use the key "ItemSelected", which MyAccountPage uses too, so events
        /// from the two pages differ only by page name and value.
        /// </summary>
        public struct MyInformationPage
        {
            public static readonly string PageName = "MyInformationPage";
            public static readonly Dictionary<string, string> SelectedPrivacy = new Dictionary<string, string>() { { "ItemSelected", "Privacy Policy" } };
            public static readonly Dictionary<string, string> SelectedTermsAndConditions = new Dictionary<string, string>() { { "ItemSelected", "Terms&Conditions" } };
        }
        public struct MyAccountPage
        {
            public static readonly string PageName = "MyAccountPage";
            public static readonly Dictionary<string, string> SelectedNotifications = new Dictionary<string, string>() { { "ItemSelected", "Notifications" } };
            public static readonly Dictionary<string, string> SelectedContactUs = new Dictionary<string, string>() { { "ItemSelected", "Contact Us" } };
            public static readonly Dictionary<string, string> SelectedInformation = new Dictionary<string, string>() { { "ItemSelected", "Information" } };
            public static readonly Dictionary<string, string> SelectedLoggout = new Dictionary<string, string>() { { "ItemSelected", "Loggout" } };
        }
        public struct NotificationsPage
        {
            public static readonly string PageName = "NotificationsPage";
            public static readonly Dictionary<string, string> ClickedOpenSettings = new Dictionary<string, string>() { { "ButtonClicked", "Open Notification Settings" } };
        }
        public struct MyAccountContactUsPage
        {
            public static readonly string PageName = "MyAccountContactUsPage";
            public static readonly Dictionary<string, string> PhoneSelected = new Dictionary<string, string>() { { "LinkClicked", "Program Phone" } };
            public static readonly Dictionary<string, string> EmailSelected = new Dictionary<string, string>() { { "LinkClicked", "Program Email" } };
        }
        /// <summary>
        /// This follows the same key-only pattern as NewsletterPage: the device value is supplied
        /// for each event.
        /// </summary>
        public struct AppsAndDevicesPage
        {
            public static readonly string PageName = "AppsAndDevicesPage";
            public static readonly string DeviceSelectedKey = "DeviceSelected";
        }
        /// <summary>
        /// The enabled and disabled fields share the key "ControlClicked", the same key
        /// FitnessLoginPage uses for its controls.
        /// </summary>
        public struct ConnectAppleWatchPage
        {
            public static readonly string PageName = "ConnectAppleWatchPage";
            public static readonly Dictionary<string, string> AppleWatchEnabled = new Dictionary<string, string>() { { "ControlClicked", "Enable Apple Health" } };
            public static readonly Dictionary<string, string> AppleWatchDisabled = new Dictionary<string, string>() { { "ControlClicked", "Disable Apple Health" } };
        }
        /// <summary>
        /// Structs such as this one hold only a PageName, with no prebuilt property dictionaries.
        /// </summary>
        public struct OnBoardingWelcomePage
        {
            public static readonly string PageName = "OnBoardingWelcomePage";
        }
        /// <summary>
        /// The value is the text "true" or "false", not a bool, because every property dictionary
        /// maps strings to strings.
        /// </summary>
        public struct EnableNotificationsPage
        {
            public static readonly string PageName = "EnableNotificationsPage";
            public static readonly Dictionary<string, string> NotificationPermissionGranted = new Dictionary<string, string>() { { "Notification Permission Granted", "true" } };
            public static readonly Dictionary<string, string> NotificationPermissionNotGranted = new Dictionary<string, string>() { { "Notification Permission Granted", "false" } };
        }
        public struct OnBoardLocationInfoPage
        {
            public static readonly string PageName = "OnBoardLocationInfoPage";
            public static readonly Dictionary<string, string> LocationPermissionGranted = new Dictionary<string, string>() { { "Location Access Granted", "true" } };
            public static readonly Dictionary<string, string> LocationPermissionNotGranted = new Dictionary<string, string>() { { "Location Access Granted", "false" } };
        }
        public struct OnBoardFitnessInfoPage
        {
            public static readonly string PageName = "OnBoardFitnessInfoPage";
        }
        public struct OnBoardInstructionPage
        {
            public static readonly string PageName = "OnBoardInstructionPage";
        }
        /// <summary>
        /// All control fields share the key "ControlClicked" and differ only in value, except
        /// LoginSuccessful, which uses the key "Login".
        /// </summary>
        public struct FitnessLoginPage
        {
            public static readonly string PageName = "FitnessLoginPage";
            public static readonly Dictionary<string, string> LoginClicked = new Dictionary<string, string>() { { "ControlClicked", "Login Button" } };
            public static readonly Dictionary<string, string> RegisterClicked = new Dictionary<string, string>() { { "ControlClicked", "Register Button" } };
            public static readonly Dictionary<string, string> TermsClicked = new Dictionary<string, string>() { { "ControlClicked", "Terms&Conditions Link" } };
            public static readonly Dictionary<string, string> PrivacyClicked = new Dictionary<string, string>() { { "ControlClicked", "Privacy Link" } };
            public static readonly Dictionary<string, string> ForgotPasswordClicked = new Dictionary<string, string>() { { "ControlClicked", "ForgotPassword Link" } };
            public static readonly Dictionary<string, string> ContactUsClicked = new Dictionary<string, string>() { { "ControlClicked", "ContactUs Link" } };
            public static readonly Dictionary<string, string> LoginSuccessful = new Dictionary<string, string>() { { "Login", "Successful" } };
            public static readonly Dictionary<string, string> LanguageAssistanceClicked = new Dictionary<string, string>() { { "ControlClicked", "LanguageAssistance Link" } };

        }
        /// <summary>
        /// The four fields share the key "ForgotType", and each value labels a different credential
        /// kind.
        /// </summary>
        public struct ForgotCredentialsPage
        {
            public static readonly string PageName = "ForgotCredentialsPage";
            public static readonly Dictionary<string, string> ForgotActiveAndFit = new Dictionary<string, string>() { { "ForgotType", "Active&Fit" } };
            public static readonly Dictionary<string, string> ForgotERP = new Dictionary<string, string>() { { "ForgotType", "ERP" } };
            public static readonly Dictionary<string, string> ForgotHYR = new Dictionary<string, string>() { { "ForgotType", "HYR" } };
            public static readonly Dictionary<string, string> ForgotSilverAndFit = new Dictionary<string, string>() { { "ForgotType", "Silver&Fit" } };
        }
        public struct ContactUsPage
        {
            public static readonly string PageName = "ContactUsPage";
            public static readonly Dictionary<string, string> ERPSelected = new Dictionary<string, string>() { { "ImageClicked", "ERP Logo" } };
            public static readonly Dictionary<string, string> ANFSelected = new Dictionary<string, string>() { { "ImageClicked", "ANF Logo" } };

        }
        /// <summary>
        /// ItemSelectedKey is exposed for callers that build the menu-item property with
        /// CreateProperty.
        /// </summary>
        public struct FitnessMasterDetailPage
        {
            public static readonly string PageName = "FitnessMasterDetailPage";
            public static readonly string ItemSelectedKey = "Menu Item Selected";
        }
        public struct NoInternetConnectionPage
        {
            public static readonly string PageName = "NoInternetConnectionPage";
        }
        /// <summary>
        /// CategoryKey and BackgroundThreadName are plain strings. The dictionaries below label
        /// automatic events, and their value text gives a numeric bucket such as 300-500.
        /// </summary>
        public struct AppAction
        {
            public static readonly string CategoryKey = "AppAction";
            public static readonly string BackgroundThreadName = "BarckgroundThread";
            /// <summary>
            /// Auto-pause buckets run 300-500, 500-600 and 600+, while auto-resume buckets run
            /// below 300 ("300-"), 300-400 and 400+. Here too the edges overlap, so a value of
            /// exactly 500 matches the text of two labels.
            /// </summary>
            public static readonly Dictionary<string, string> AutoPausedWithRange1 = new Dictionary<string, string>() { { "Auto-Paused", "300-500" } };
            public static readonly Dictionary<string, string> AutoPausedWithRange2 = new Dictionary<string, string>() { { "Auto-Paused", "500-600" } };
            public static readonly Dictionary<string, string> AutoPausedWithGreatestRange = new Dictionary<string, string>() { { "Auto-Paused", "600+" } };
            public static readonly Dictionary<string, string> AutoPausedWithUnknownRange = new Dictionary<string, string>() { { "Auto-Paused", "Unknown range" } };
            public static readonly Dictionary<string, string> AutoResumedWithLowestRange = new Dictionary<string, string>() { { "Auto-Resumed", "300-" } };
            public static readonly Dictionary<string, string> AutoResumedWithRange1 = new Dictionary<string, string>() { { "Auto-Resumed", "300-400" } };
            public static readonly Dictionary<string, string> AutoResumedWithGreatestRange = new Dictionary<string, string>() { { "Auto-Resumed", "400+" } };
            public static readonly Dictionary<string, string> AutoResumeWithUnknownRange = new Dictionary<string, string>() { { "Auto-Resumed", "Unknown range" } };
            /// <summary>
            /// These two use the literal key "Session Ended", the same text as
            /// SessionTimerPage.SessionEndedKey but not tied to it, so changing that constant
            /// leaves these keys as they are.
            /// </summary>
            public static readonly Dictionary<string, string> SessionTimeLimitReached = new Dictionary<string, string>() { { "Session Ended", "Session time limit reached" } };
            public static readonly Dictionary<string, string> SessionPauseLimitReached = new Dictionary<string, string>() { { "Session Ended", "Session pause limit reached" } };
            public static readonly Dictionary<string, string> ConfettiAnimationRendered = new Dictionary<string, string>() { { "Animation Rendered","Confetti Animation"} };

        }
        /// <summary>
        /// This struct holds only a category string; unlike AppAction it has no prebuilt
        /// dictionaries.
        /// </summary>
        public struct UserAction
        {
            public static readonly string CategoryKey = "UserAction";
        }
        /// <summary>
        /// Holds the values shared by all pages: visit-duration buckets, navigation-type labels,
        /// the Visited and Left key strings, and the CategoryKey "LifeCycle".
        /// </summary>
        public struct PageLifeCycle
        {
            /// <summary>
            /// Durations run 0s-30s, 30s-1m, 1m-2m, 2m-4m and then 4m+, so a 90-second visit
            /// matches the "1m-2m" text of VisitDurationWithRange3.
            /// </summary>
            public static readonly Dictionary<string, string> VisitDurationWithRange1 = new Dictionary<string, string>() { { "Duration", "0s-30s" } };
            public static readonly Dictionary<string, string> VisitDurationWithRange2 = new Dictionary<string, string>() { { "Duration", "30s-1m" } };
            public static readonly Dictionary<string, string> VisitDurationWithRange3 = new Dictionary<string, string>() { { "Duration", "1m-2m" } };
            public static readonly Dictionary<string, string> VisitDurationWithRange4 = new Dictionary<string, string>() { { "Duration", "2m-4m" } };
            public static readonly Dictionary<string, string> VisitDurationWithGreatestRange = new Dictionary<string, string>() { { "Duration", "4m+" } };
            /// <summary>
            /// Both navigation dictionaries use the key "Navigation Type", with the value Menu or
            /// In-App.
            /// </summary>
            public static readonly Dictionary<string, string> MenuNavigation = new Dictionary<string, string>() { { "Navigation Type", "Menu" } };
            public static readonly Dictionary<string, string> InAppNavigation = new Dictionary<string, string>() { { "Navigation Type", "In-App" } };
            public static readonly string PageVisitedKey = "Visited";
            public static readonly string PageLeftKey = "Left";
            public static readonly string CategoryKey = "LifeCycle";
        }

        /// <summary>
        /// Event kind passed to the analytics service. The first two are actions, the last two mark
        /// page navigation. The names the pages use are other names of the same four kinds.
        /// </summary>
        public enum EnumAnalyticEvent
        {
            /// <summary>
            /// UserAction = 0, AppAction = 1, NavigatedTo = 2 and NavigatingFrom = 3 are the only
            /// distinct values; every later name reuses one of them.
            /// </summary>
            UserAction,
            AppAction,
            NavigatedTo,
            NavigatingFrom,
            /// <summary>
            /// These four aliases equal 2, so PageView == NavigatedTo is true, and a switch with
            /// cases for both will not compile because duplicate case values are rejected.
            /// </summary>
            PageView = NavigatedTo, PageAppearing = NavigatedTo, Page_Start = NavigatedTo, Pageload = NavigatedTo,
            /// <summary>
            /// These aliases equal NavigatingFrom, value 3. ToString on a value with several names
            /// may return any of those names, so a logged enum name does not show which alias the
            /// caller wrote.
            /// </summary>
            Exit = NavigatingFrom, PageDisappearing = NavigatingFrom, Page_End = NavigatingFrom,
            /// <summary>
            /// All of these equal UserAction, value 0; no alias maps to AppAction.
            /// </summary>
            Tap = UserAction, CLICK_TAP = UserAction, NAVIGATION = UserAction, Click = UserAction, TrackEvent = UserAction,
            /// <summary>
            /// BackButton is the last member and equals 0, so a member added after it without an
            /// explicit value would get 1 and collide with AppAction.
            /// </summary>
            BackButton = UserAction
        }
    }
}
