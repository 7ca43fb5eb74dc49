using System.Globalization;

namespace ALNOVEX.Mobile.SessionTracker.Resources
{
    /// <summary>
    /// The part's resource culture; no strings are looked up.
    /// </summary>
    internal class AppResources
    {
        internal static CultureInfo Culture { get; set; }
    }
}
