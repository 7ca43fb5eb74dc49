/*
 * Forwards store-opening and version lookups to the CrossLatestVersion plugin's current instance,
 * so callers can depend on IAppVersionHelper and substitute it in tests.
 */
using System.Threading.Tasks;
using Plugin.LatestVersion;

namespace ALNOVEX.Mobile.AppVersionChecker.Services
{
    public class AppVersionHelper : IAppVersionHelper
    {
        public async Task OpenAppInStore()
        {
            await CrossLatestVersion.Current.OpenAppInStore();
        }

        public async Task<string> GetLatestVersionNumber()
        {
            return await CrossLatestVersion.Current.GetLatestVersionNumber();
        }

        /// <summary>
        /// Read synchronously from a plugin property, unlike the awaited latest-version lookup.
        /// </summary>
        public string GetInstalledVersionNumber()
        {
            return CrossLatestVersion.Current.InstalledVersionNumber;
        }
    }
}
