// Stand-in for Plugin.LatestVersion: the installed version is the Xamarin.Essentials stand-in's
// AppInfo version; the store's version is that too unless the stand-in device sets another; the
// store page is recorded as opened ("market://...") through the Xamarin.Essentials Launcher.
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Plugin.LatestVersion
{
    public interface ILatestVersion
    {
        string InstalledVersionNumber { get; }

        Task<string> GetLatestVersionNumber();

        Task OpenAppInStore();
    }

    public static class CrossLatestVersion
    {
        public static ILatestVersion Current { get; } = new LatestVersionImplementation();
    }

    /// <summary>
    /// Device input for the store stand-in.
    /// </summary>
    public static class StandInDevice
    {
        /// <summary>
        /// The version the store offers; null means the installed one.
        /// </summary>
        public static string LatestVersion { get; set; }
    }

    internal class LatestVersionImplementation : ILatestVersion
    {
        public string InstalledVersionNumber => AppInfo.VersionString;

        public Task<string> GetLatestVersionNumber()
        {
            return Task.FromResult(StandInDevice.LatestVersion ?? AppInfo.VersionString);
        }

        public Task OpenAppInStore()
        {
            return Launcher.OpenAsync("market://details?id=" + AppInfo.PackageName);
        }
    }
}
