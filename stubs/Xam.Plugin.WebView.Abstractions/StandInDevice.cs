// Stand-in input for the Xam.Plugin.WebView stand-in: what the device says about the network.
namespace Xam.Plugin.WebView.Abstractions
{
    public static class StandInDevice
    {
        /// <summary>
        /// While true, every internet page load fails with error -2 (host lookup).
        /// </summary>
        public static bool Offline { get; set; }
    }
}
