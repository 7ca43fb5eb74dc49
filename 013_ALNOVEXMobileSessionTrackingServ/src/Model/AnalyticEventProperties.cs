/*
 * Central catalogue of analytics names and property dictionaries. CreateProperty builds a
 * one-entry dictionary for values known only at run time. Each nested struct groups the fixed page
 * name, property keys and ready-made dictionaries for one page or event category; the structs hold
 * only static members and act as namespaces. The enum at the end gives the event kinds, with many
 * alias names mapped onto four values. Every struct that declares PageName sets it to its own
 * struct name as a literal string, so renaming a struct does not change the name that is sent.
 */
using System.Collections.Generic;

namespace ALNOVEX.Mobile.SessionTracking.Services.Model
{
    public static class AnalyticEventProperties
    {
        /// <summary>
        /// Returns a new dictionary on every call, so the caller may change it freely. Both
        /// arguments must be non-empty for an entry to be added.
        /// CreateProperty(AppsAndDevicesPage.DeviceSelectedKey, "Watch") gives one pair, while
        /// CreateProperty("Key", "") or a call with no arguments gives an empty dictionary, never
        /// null.
        /// </summary>
        public static Dictionary<string, string> CreateProperty(string key = null, string value = null)
        {
            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
            {
                return new Dictionary<string, string> { { key, value } };
            }

            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Names for the session home page; its four dictionaries label six-hour windows of the day
        /// under one "Session Started" key.
        /// </summary>
        public struct SessionHomePage
        {
            public static readonly string PageName = "SessionHomePage";

            /// <summary>
            /// These fields are static readonly, which fixes the reference but not the contents.
            /// Each dictionary here and below is one shared instance handed to every caller, so
            /// adding or removing entries would change it for every later use.
            /// </summary>
            public static readonly Dictionary<string, string> StartSessionWithQuarter1 = new Dictionary<string, string> { { "Session Started", "Between 00:00-06:00" } };
            public static readonly Dictionary<string, string> StartSessionWithQuarter2 = new Dictionary<string, string> { { "Session Started", "Between 06:00-12:00" } };
            public static readonly Dictionary<string, string> StartSessionWithQuarter3 = new Dictionary<string, string> { { "Session Started", "Between 12:00-18:00" } };
            public static readonly Dictionary<string, string> StartSessionWithQuarter4 = new Dictionary<string, string> { { "Session Started", "Between 18:00-00:00" } };
        }

        public struct SessionTimerPage
        {
            /// <summary>
            /// PauseButton and EndButton have the same values as Pause and End (0 and 1). Code
            /// comparing values cannot tell a button action from the plain action, and a switch may
            /// list only one name per value.
            /// </summary>
            public enum ActionTypes { Pause, End, PauseButton = Pause, EndButton = End }

            public static readonly string PageName = "SessionTimerPage";
            /// <summary>
            /// Static initializers run in textual order, so these two keys must stay declared above
            /// the dictionaries that use them. Moved below, those dictionaries would be built with
            /// a null key, and the type initializer would throw.
            /// </summary>
            public static readonly string SessionPausedKey = "Session Paused";
            public static readonly string SessionEndedKey = "Session Ended";

            /// <summary>
            /// The pause buckets are chosen by the caller. Neighbouring labels share their bounds
            /// (15 ends one bucket and starts the next), so the labels alone do not say which
            /// bucket a boundary value belongs to.
            /// </summary>
            public static readonly Dictionary<string, string> PauseSessionWithRange1 = new Dictionary<string, string> { { SessionPausedKey, "Between 0-15" } };
            public static readonly Dictionary<string, string> PauseSessionWithRange2 = new Dictionary<string, string> { { SessionPausedKey, "Between 15-30" } };
            public static readonly Dictionary<string, string> PauseSessionWithRange3 = new Dictionary<string, string> { { SessionPausedKey, "Between 30-45" } };
            public static readonly Dictionary<string, string> PauseSessionWithRange4 = new Dictionary<string, string> { { SessionPausedKey, "Between 45-60" } };
            public static readonly Dictionary<string, string> PauseSessionWithGreatestRange = new Dictionary<string, string> { { SessionPausedKey, "60+" } };
            public static readonly Dictionary<string, string> PauseSessionWithUnknownRange = new Dictionary<string, string> { { SessionPausedKey, "Unknown range" } };

            /// <summary>
            /// End buckets reuse the pause labels under SessionEndedKey, so the two sets of values
            /// line up one for one in reports.
            /// </summary>
            public static readonly Dictionary<string, string> EndSessionWithRange1 = new Dictionary<string, string> { { SessionEndedKey, "Between 0-15" } };
            public static readonly Dictionary<string, string> EndSessionWithRange2 = new Dictionary<string, string> { { SessionEndedKey, "Between 15-30" } };
            public static readonly Dictionary<string, string> EndSessionWithRange3 = new Dictionary<string, string> { { SessionEndedKey, "Between 30-45" } };
            public static readonly Dictionary<string, string> EndSessionWithRange4 = new Dictionary<string, string> { { SessionEndedKey, "Between 45-60" } };
            public static readonly Dictionary<string, string> EndSessionWithGreatestRange = new Dictionary<string, string> { { SessionEndedKey, "60+" } };
            public static readonly Dictionary<string, string> EndSessionWithUnkownRange = new Dictionary<string, string> { { SessionEndedKey, "Unknown range" } };
        }

        /// <summary>
        /// Resume buckets are narrower than the pause and end ones (0-2, 2-4, 4-5 and 5+). They use
        /// a literal "Session Resumed" key rather than a shared key field, so a change to the key
        /// must be made in all five entries.
        /// </summary>
        public struct SessionPausedPage
        {
            public static readonly string PageName = "SessionPausedPage";

            public static readonly Dictionary<string, string> ResumeSessionWithRange1 = new Dictionary<string, string> { { "Session Resumed", "Between 0-2" } };
            public static readonly Dictionary<string, string> ResumeSessionWithRange2 = new Dictionary<string, string> { { "Session Resumed", "Between 2-4" } };
            public static readonly Dictionary<string, string> ResumeSessionWithRange3 = new Dictionary<string, string> { { "Session Resumed", "Between 4-5" } };
            public static readonly Dictionary<string, string> ResumeSessionWithGreatestRange = new Dictionary<string, string> { { "Session Resumed", "5+" } };
            public static readonly Dictionary<string, string> ResumeSessionWithUnknownRange = new Dictionary<string, string> { { "Session Resumed", "Unknown range" } };
        }

        /// <summary>
        /// The history range choice goes under one "RangeSelection" key, with Week, Month or Custom
        /// as the value.
        /// </summary>
        public struct SessionHistoryPage
        {
            public static readonly string PageName = "SessionHistoryPage";

            public static readonly Dictionary<string, string> WeekHistorySelection = new Dictionary<string, string> { { "RangeSelection", "Week" } };
            public static readonly Dictionary<string, string> MonthHistorySelection = new Dictionary<string, string> { { "RangeSelection", "Month" } };
            public static readonly Dictionary<string, string> CustomHistorySelection = new Dictionary<string, string> { { "RangeSelection", "Custom" } };
        }

        public struct NewsletterPage
        {
            public static readonly string PageName = "NewsletterPage";

            /// <summary>
            /// Only a key is given here; its value comes at run time, for example through
            /// CreateProperty(NewsletterPage.IssueKey, value). That call yields an empty dictionary
            /// if the value is null or empty.
            /// </summary>
            public static readonly string IssueKey = "Reading Issue";
        }

        /// <summary>
        /// The "ItemSelected" key is shared with MyAccountPage, so within a dictionary only the
        /// value tells the two pages' selections apart.
        /// </summary>
        public struct MyInformationPage
        {
            public static readonly string PageName = "MyInformationPage";

            public static readonly Dictionary<string, string> SelectedPrivacy = new Dictionary<string, string> { { "ItemSelected", "Privacy Policy" } };
            public static readonly Dictionary<string, string> SelectedTermsAndConditions = new Dictionary<string, string> { { "ItemSelected", "Terms&Conditions" } };
        }

        public struct MyAccountPage
        {
            public static readonly string PageName = "MyAccountPage";

            public static readonly Dictionary<string, string> SelectedNotifications = new Dictionary<string, string> { { "ItemSelected", "Notifications" } };
            public static readonly Dictionary<string, string> SelectedContactUs = new Dictionary<string, string> { { "ItemSelected", "Contact Us" } };
            public static readonly Dictionary<string, string> SelectedInformation = new Dictionary<string, string> { { "ItemSelected", "Information" } };
            public static readonly Dictionary<string, string> SelectedLoggout = new Dictionary<string, string> { { "ItemSelected", "Loggout" } };
        }

        /// <summary>
        /// A single "ButtonClicked" entry; there is no off or denied counterpart here.
        /// </summary>
        public struct NotificationsPage
        {
            public static readonly string PageName = "NotificationsPage";

            public static readonly Dictionary<string, string> ClickedOpenSettings = new Dictionary<string, string> { { "ButtonClicked", "Open Notification Settings" } };
        }

        public struct MyAccountContactUsPage
        {
            public static readonly string PageName = "MyAccountContactUsPage";

            /// <summary>
            /// Both contact links go under the "LinkClicked" key; only the value says whether phone
            /// or email was chosen.
            /// </summary>
            public static readonly Dictionary<string, string> PhoneSelected = new Dictionary<string, string> { { "LinkClicked", "Program Phone" } };
            public static readonly Dictionary<string, string> EmailSelected = new Dictionary<string, string> { { "LinkClicked", "Program Email" } };
        }

        public struct AppsAndDevicesPage
        {
            public static readonly string PageName = "AppsAndDevicesPage";

            /// <summary>
            /// A bare key; the chosen device is supplied as the value at run time, as with
            /// IssueKey.
            /// </summary>
            public static readonly string DeviceSelectedKey = "DeviceSelected";
        }

        public struct ConnectAppleWatchPage
        {
            public static readonly string PageName = "ConnectAppleWatchPage";

            /// <summary>
            /// Enable and disable share the "ControlClicked" key, the same key FitnessLoginPage
            /// uses, so only the value shows which control was used.
            /// </summary>
            public static readonly Dictionary<string, string> AppleWatchEnabled = new Dictionary<string, string> { { "ControlClicked", "Enable Apple Health" } };
            public static readonly Dictionary<string, string> AppleWatchDisabled = new Dictionary<string, string> { { "ControlClicked", "Disable Apple Health" } };
        }

        /// <summary>
        /// Like OnBoardFitnessInfoPage, OnBoardInstructionPage and NoInternetConnectionPage, this
        /// struct defines only a page name and no ready-made properties.
        /// </summary>
        public struct OnBoardingWelcomePage
        {
            public static readonly string PageName = "OnBoardingWelcomePage";
        }

        public struct EnableNotificationsPage
        {
            public static readonly string PageName = "EnableNotificationsPage";

            /// <summary>
            /// Dictionary values are strings, so the grant result is sent as the text "true" or
            /// "false", not as a bool. The location entries below follow the same rule.
            /// </summary>
            public static readonly Dictionary<string, string> NotificationPermissionGranted = new Dictionary<string, string> { { "Notification Permission Granted", "true" } };
            public static readonly Dictionary<string, string> NotificationPermissionNotGranted = new Dictionary<string, string> { { "Notification Permission Granted", "false" } };
        }

        public struct OnBoardLocationInfoPage
        {
            public static readonly string PageName = "OnBoardLocationInfoPage";

            public static readonly Dictionary<string, string> LocationPermissionGranted = new Dictionary<string, string> { { "Location Access Granted", "true" } };
            public static readonly Dictionary<string, string> LocationPermissionNotGranted = new Dictionary<string, string> { { "Location Access Granted", "false" } };
        }

        public struct OnBoardFitnessInfoPage
        {
            public static readonly string PageName = "OnBoardFitnessInfoPage";
        }

        public struct OnBoardInstructionPage
        {
            public static readonly string PageName = "OnBoardInstructionPage";
        }

        public struct FitnessLoginPage
        {
            public static readonly string PageName = "FitnessLoginPage";

            /// <summary>
            /// All six login-page controls share the "ControlClicked" key and differ only in the
            /// value.
            /// </summary>
            public static readonly Dictionary<string, string> LoginClicked = new Dictionary<string, string> { { "ControlClicked", "Login Button" } };
            public static readonly Dictionary<string, string> RegisterClicked = new Dictionary<string, string> { { "ControlClicked", "Register Button" } };
            public static readonly Dictionary<string, string> TermsClicked = new Dictionary<string, string> { { "ControlClicked", "Terms&Conditions Link" } };
            public static readonly Dictionary<string, string> PrivacyClicked = new Dictionary<string, string> { { "ControlClicked", "Privacy Link" } };
            public static readonly Dictionary<string, string> ForgotPasswordClicked = new Dictionary<string, string> { { "ControlClicked", "ForgotPassword Link" } };
            public static readonly Dictionary<string, string> ContactUsClicked = new Dictionary<string, string> { { "ControlClicked", "ContactUs Link" } };
        }

        public struct ForgotCredentialsPage
        {
            public static readonly string PageName = "ForgotCredentialsPage";

            /// <summary>
            /// Each dictionary sends the chosen credential type under the "ForgotType" key, with
            /// the value spelled exactly as written here.
            /// </summary>
            public static readonly Dictionary<string, string> ForgotActiveAndFit = new Dictionary<string, string> { { "ForgotType", "Active&Fit" } };
            public static readonly Dictionary<string, string> ForgotERP = new Dictionary<string, string> { { "ForgotType", "ERP" } };
            public static readonly Dictionary<string, string> ForgotHYR = new Dictionary<string, string> { { "ForgotType", "HYR" } };
            public static readonly Dictionary<string, string> ForgotSilverAndFit = new Dictionary<string, string> { { "ForgotType", "Silver&Fit" } };
        }

        public struct ContactUsPage
        {
            public static readonly string PageName = "ContactUsPage";

            /// <summary>
            /// Both logos go under the "ImageClicked" key, with the logo named in the value.
            /// </summary>
            public static readonly Dictionary<string, string> ERPSelected = new Dictionary<string, string> { { "ImageClicked", "ERP Logo" } };
            public static readonly Dictionary<string, string> ANFSelected = new Dictionary<string, string> { { "ImageClicked", "ANF Logo" } };
        }

        public struct FitnessMasterDetailPage
        {
            public static readonly string PageName = "FitnessMasterDetailPage";

            /// <summary>
            /// A bare key for the menu choice; the selected item is supplied as the value at run
            /// time.
            /// </summary>
            public static readonly string ItemSelectedKey = "Menu Item Selected";
        }

        public struct NoInternetConnectionPage
        {
            public static readonly string PageName = "NoInternetConnectionPage";
        }

        /// <summary>
        /// Category name and dictionaries for app-initiated events. Unlike the page structs, this
        /// struct has no PageName.
        /// </summary>
        public struct AppAction
        {
            public static readonly string CategoryKey = "AppAction";
            public static readonly string BackgroundThreadName = "BarckgroundThread";

            /// <summary>
            /// Auto-Paused buckets start at 300 and rise to 600+, sharing bounds at 500 and 600.
            /// The unknown-range entry uses the same key with its own value.
            /// </summary>
            public static readonly Dictionary<string, string> AutoPausedWithRange1 = new Dictionary<string, string> { { "Auto-Paused", "300-500" } };
            public static readonly Dictionary<string, string> AutoPausedWithRange2 = new Dictionary<string, string> { { "Auto-Paused", "500-600" } };
            public static readonly Dictionary<string, string> AutoPausedWithGreatestRange = new Dictionary<string, string> { { "Auto-Paused", "600+" } };
            public static readonly Dictionary<string, string> AutoPausedWithUnknownRange = new Dictionary<string, string> { { "Auto-Paused", "Unknown range" } };

            /// <summary>
            /// Auto-Resumed splits at 300 and 400. The lowest bucket is labelled "300-", followed
            /// by 300-400 and 400+, so its bounds differ from the Auto-Paused set.
            /// </summary>
            public static readonly Dictionary<string, string> AutoResumedWithLowestRange = new Dictionary<string, string> { { "Auto-Resumed", "300-" } };
            public static readonly Dictionary<string, string> AutoResumedWithRange1 = new Dictionary<string, string> { { "Auto-Resumed", "300-400" } };
            public static readonly Dictionary<string, string> AutoResumedWithGreatestRange = new Dictionary<string, string> { { "Auto-Resumed", "400+" } };
            public static readonly Dictionary<string, string> AutoResumeWithUnknownRange = new Dictionary<string, string> { { "Auto-Resumed", "Unknown range" } };

            /// <summary>
            /// Both session-end reasons use "Session Ended" written as a literal. It is the same
            /// text as SessionTimerPage.SessionEndedKey, but changing one does not change the
            /// other.
            /// </summary>
            public static readonly Dictionary<string, string> SessionTimeLimitReached = new Dictionary<string, string> { { "Session Ended", "Session time limit reached" } };
            public static readonly Dictionary<string, string> SessionPauseLimitReached = new Dictionary<string, string> { { "Session Ended", "Session pause limit reached" } };

            /// <summary>
            /// A single fixed entry recording that the animation was shown; its key is not used
            /// anywhere else here.
            /// </summary>
            public static readonly Dictionary<string, string> ConfettiAnimationRendered = new Dictionary<string, string> { { "Animation Rendered", "Confetti Animation" } };
        }

        public struct UserAction
        {
            /// <summary>
            /// Holds only the category name "UserAction"; the click and selection dictionaries are
            /// defined in the page structs.
            /// </summary>
            public static readonly string CategoryKey = "UserAction";
        }

        public struct PageLifeCycle
        {
            /// <summary>
            /// Visit duration buckets carry their units in the label, from 0s-30s up to 4m+.
            /// Neighbouring labels share bounds such as 30s and 1m.
            /// </summary>
            public static readonly Dictionary<string, string> VisitDurationWithRange1 = new Dictionary<string, string> { { "Duration", "0s-30s" } };
            public static readonly Dictionary<string, string> VisitDurationWithRange2 = new Dictionary<string, string> { { "Duration", "30s-1m" } };
            public static readonly Dictionary<string, string> VisitDurationWithRange3 = new Dictionary<string, string> { { "Duration", "1m-2m" } };
            public static readonly Dictionary<string, string> VisitDurationWithRange4 = new Dictionary<string, string> { { "Duration", "2m-4m" } };
            public static readonly Dictionary<string, string> VisitDurationWithGreatestRange = new Dictionary<string, string> { { "Duration", "4m+" } };

            /// <summary>
            /// Both navigation kinds go under the "Navigation Type" key, with Menu or In-App as the
            /// value.
            /// </summary>
            public static readonly Dictionary<string, string> MenuNavigation = new Dictionary<string, string> { { "Navigation Type", "Menu" } };
            public static readonly Dictionary<string, string> InAppNavigation = new Dictionary<string, string> { { "Navigation Type", "In-App" } };

            /// <summary>
            /// Visited and Left are bare keys whose values are supplied at run time.
            /// </summary>
            public static readonly string PageVisitedKey = "Visited";
            public static readonly string PageLeftKey = "Left";

            /// <summary>
            /// The category name for lifecycle events, parallel to the CategoryKey fields of
            /// AppAction and UserAction.
            /// </summary>
            public static readonly string CategoryKey = "LifeCycle";
        }

        /// <summary>
        /// Event kind passed to SendEvent. UserAction and AppAction share names with the category
        /// structs above. The names the pages use are other names of the same four kinds.
        /// </summary>
        public enum EnumAnalyticEvent
        {
            /// <summary>
            /// The base values are implicit: UserAction 0, AppAction 1, NavigatedTo 2,
            /// NavigatingFrom 3. Inserting a member among them would shift the later numbers
            /// wherever the value is stored or compared as an int.
            /// </summary>
            UserAction,
            AppAction,
            NavigatedTo,
            NavigatingFrom,
            /// <summary>
            /// Each alias names an existing member rather than a number, so it follows its target
            /// if the base numbers move. Because aliases share a value, a switch can hold a case
            /// for only one name per kind, and ToString on such a value need not return the name
            /// the caller wrote.
            /// </summary>
            PageView = NavigatedTo, PageViewed = NavigatedTo, PageLoaded = NavigatedTo, PageHit = NavigatedTo,
            ViewPage = NavigatedTo, Loaded = NavigatedTo, ViewItem = NavigatedTo, ExperienceOnBoarding = NavigatedTo,
            PageExit = NavigatingFrom, PageExited = NavigatingFrom, PageUnLoaded = NavigatingFrom, EndPageView = NavigatingFrom,
            /// <summary>
            /// Idle, SelectContent and Navigation all equal NavigatingFrom (3), so wherever the
            /// value is examined they read as leaving a page.
            /// </summary>
            Idle = NavigatingFrom, Exit = NavigatingFrom, SelectContent = NavigatingFrom, Navigation = NavigatingFrom,
            ExperienceOnBoardingCompleted = NavigatingFrom,
            /// <summary>
            /// ButtonTapped through SelectItem all equal UserAction (0), so a receiver sees only
            /// that value and cannot tell which name was passed.
            /// </summary>
            ButtonTapped = UserAction, ButtonTap = UserAction, Selected = UserAction, Click = UserAction, SelectItem = UserAction,
            /// <summary>
            /// Display and EmptySessionHistory equal AppAction (1), so they are grouped with
            /// app-initiated events, not page views.
            /// </summary>
            AppActionOccurred = AppAction, Display = AppAction, EmptySessionHistory = AppAction
        }
    }
}
