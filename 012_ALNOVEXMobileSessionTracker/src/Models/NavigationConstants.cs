/*
 * Page names used as navigation keys, kept as constants so every navigation call uses the same
 * spelling.
 */
namespace ALNOVEX.Mobile.SessionTracker.Models
{
    public static class NavigationConstants
    {
        public struct Pages
        {
            /// <summary>
            /// Each value is the same as its field name.
            /// </summary>
            public const string SessionTimerPage = "SessionTimerPage";
            public const string SessionHistoryPage = "SessionHistoryPage";
            public const string SessionPausedPage = "SessionPausedPage";
            public const string SessionHomePage = "SessionHomePage";
            public const string NoInternetConnectionPage = "NoInternetConnectionPage";
            public const string NetworkSearchPage = "NetworkSearchPage";
        }

    }
}
