using System.Threading.Tasks;

namespace ALNOVEX.Mobile.AppVersionChecker.Services
{
    /// <summary>
    /// Mirrors the Plugin.LatestVersion calls used by AppVersionService. Substitute implementations
    /// let tests supply fixed version strings.
    /// </summary>
    public interface IAppVersionHelper
    {
        /// <summary>
        /// Exposed by Plugin.LatestVersion
        /// </summary>
        Task OpenAppInStore();

        /// <summary>
        /// Exposed by Plugin.LatestVersion
        /// </summary>
        Task<string> GetLatestVersionNumber();

        /// <summary>
        /// Exposed by Plugin.LatestVersion
        /// </summary>
        string GetInstalledVersionNumber();
    }
}
