/*
 * Holds compile-time constants for the resource library: web view, details, search, root, PDF and
 * other page URLs, a landing page name, per-platform app secrets and a loader flag. Because they
 * are const, their values are embedded wherever they are referenced in this assembly.
 */
namespace ALNOVEX.DORREZO.ResourceLibrary.Helpers
{
    internal static class Secrets
    {
        internal const string RL_SITE_BASE_URL = "https://stg.webview.api.provider.example";
        internal const string RL_LANDING_PAGE_NAME = "ResourceLibraryLandingPageWithFooter";
        internal const string APPCENTER_ANDROID_SECRET = "00000000-0000-0000-0000-000000000000";
        /// <summary>
        /// This URL ends with a slash, while RL_ROOT_URL does not, so any code that joins segments
        /// onto these URLs must allow for the difference.
        /// </summary>
        internal const string RL_DETAILS_PAGE_URL = "https://stg.webview.api.provider.example/resourcelibrary/dorrezo_2/resources/";
        internal const bool SHOWLOADER = true;
        /// <summary>
        /// This URL also ends with a slash, so a file name can be appended to it directly.
        /// </summary>
        internal const string RL_PDF_SOURCE_URL = "https://stg.api.content.example/Tridion/EmpoweredDecisions/en/ExcludedItems/WCMGenerated/Binary/";
        internal const string RL_ROOT_URL = "https://stg.webview.api.provider.example/resourcelibrary/dorrezo_2/resources";
        internal const string WORKOUTS_SEARCH_RESULTS_URL = "";
        internal const string RL_SEARCH_RESULTS_URL = "https://stg.webview.api.provider.example/resourcelibrary/dorrezo_2/resources/results";
        internal const string RL_EBSCO_PAGE_URL = "https://stg.webview.api.provider.example/resourcelibrary/dorrezo_2/ebsco/";
        internal const string WORKOUTS_DETAILS_PAGE_URL = "";
        internal const string WORKOUTS_ROOT_URL = "";
        internal const string APPCENTER_IOS_SECRET = "00000000-0000-0000-0000-000000000000";
    }
}
