using System.Threading.Tasks;

namespace ALNOVEX.Mobile.AppVersionChecker.Services
{
    /// <summary>
    /// All three methods compare the store version with the installed one. Only
    /// IsAppUpgradeNeededAsync shows alerts or opens the store. It returns true only for a newer
    /// major version and false whenever any step fails.
    /// </summary>
    public interface IAppVersionService
    {
        /// <summary>
        /// Verifies whether the installed app version is compatible with the latest app version
        /// </summary>
        Task<bool> IsMajorVersionLatestAsync();

        /// <summary>
        /// Verifies whether Minor version of installed app is lesser than the latest version.
        /// If so, indicates that a minor upgrade is available to update
        /// </summary>
        Task<bool> IsMinorVersionLatestAsync();

        /// <summary>
        /// This method verifies app version compatibility based on the result returned
        /// by GetAppVersionTypeAsync
        /// </summary>
        Task<bool> IsAppUpgradeNeededAsync();
    }
}
