using Prism.AppModel;
using Prism.Services;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.AppVersionChecker.Services
{
    public class AppVersionService : IAppVersionService
    {
        /// <summary>
        /// This Prism PageDialogService is used to display native alerts
        /// </summary>
        private readonly IPageDialogService _pageDialogService;

        /// <summary>
        /// This Prism ApplicationStore holds the configuration values of this service
        /// The store can be maintained during App initialization.
        /// </summary>
        private readonly IApplicationStore _applicationStore;

        /// <summary>
        /// AppVersionHelper depends on plugin.latestversion Nuget
        /// This helper class helps the plugin APIs to be leveraged and unit tested
        /// </summary>
        private readonly IAppVersionHelper _appVersionHelper;


        /// <summary>
        /// Dependency injected instances are assigned
        /// </summary>
        public AppVersionService(IPageDialogService pageDialogService,
                                 IApplicationStore applicationStore,
                                 IAppVersionHelper appVersionHelper)
        {
            _pageDialogService = pageDialogService;
            _applicationStore = applicationStore;
            _appVersionHelper = appVersionHelper;
        }

        /// <summary>
        /// This is a SemVer supported version check implementation.
        /// The conditions for Minor, Major and No version types are available.
        /// The difference between latest app version and installed app version will decide the AppVersionType returned.
        /// </summary>
        /// <returns>This method returns a boolean saying whether approves the upgrade time or not</returns>
        public async Task<bool> IsAppUpgradeNeededAsync()
        {
            // Only a Major result sets this to true. An accepted optional update still returns
            // false.
            bool upgradeNeeded = false;
            // Any exception makes the method return false. That includes a missing or non-bool
            // store key, a dialog failure or a store-opening failure.
            try
            {
                AppVersionType appVersionType = await GetAppVersionTypeAsync();
                // Read before the version type is checked, so a missing PROMPT_OPTIONAL_UPDATE key
                // fails the call even when no update exists.
                bool optionalUpdate = (bool)_applicationStore.Properties["PROMPT_OPTIONAL_UPDATE"];
                if (AppVersionType.Major == appVersionType)
                {
                    upgradeNeeded = true;
                    // The forced alert has only an approve button. The store opens after the user
                    // dismisses it.
                    await _pageDialogService.DisplayAlertAsync(_applicationStore.Properties["FORCED_VERSION_UPDATE_TITLE"].ToString(),
                                                               _applicationStore.Properties["FORCED_VERSION_UPDATE_BODY"].ToString(),
                                                               _applicationStore.Properties["FORCED_VERSION_UPDATE_APPROVE"].ToString());
                    await _appVersionHelper.OpenAppInStore();
                }
                else if (AppVersionType.Minor == appVersionType && optionalUpdate)
                {
                    // DisplayAlertAsync returns true for the approve button and false for cancel.
                    var updateNow = await _pageDialogService.DisplayAlertAsync(_applicationStore.Properties["OPTIONAL_VERSION_UPDATE_TITLE"].ToString(),
                                                                               _applicationStore.Properties["OPTIONAL_VERSION_UPDATE_BODY"].ToString(),
                                                                               _applicationStore.Properties["OPTIONAL_VERSION_UPDATE_APPROVE"].ToString(),
                                                                               _applicationStore.Properties["OPTIONAL_VERSION_UPDATE_CANCEL"].ToString());
                    if (updateNow)
                    {
                        await _appVersionHelper.OpenAppInStore();
                    }
                }
            }
            catch (Exception)
            {
                upgradeNeeded = false;
            }

            return upgradeNeeded;
        }

        public async Task<AppVersionType> GetAppVersionTypeAsync()
        {
            try
            {
                // Versions are split on '.', so "2.3.1" becomes ["2", "3", "1"].
                var latestAppVersionNumbers = (await _appVersionHelper.GetLatestVersionNumber()).Split('.');
                var installedAppVersionNumbers = _appVersionHelper.GetInstalledVersionNumber().Split('.');

                // The installed version's part count decides how many parts are joined, for both
                // versions. With three or more installed parts, the parts after the major number
                // are joined, so "2.3.1" gives "3.1". With fewer parts, only one is joined, so
                // "2.3" gives "3". Joining past the end of the latest array throws, and the result
                // is then None.
                var latestMinorAppVersion = string.Join(".", latestAppVersionNumbers,
                                                                          1, installedAppVersionNumbers.Length < 3 ? 1 : 2);
                var installedMinorAppVersion = string.Join(".", installedAppVersionNumbers,
                                                                          1, installedAppVersionNumbers.Length < 3 ? 1 : 2);

                // Major numbers are compared as integers first. A newer installed major, such as a
                // pre-release build, gives None.
                if (Convert.ToInt32(latestAppVersionNumbers[0]) < Convert.ToInt32(installedAppVersionNumbers[0]))
                {
                    return AppVersionType.None;
                }
                else if (Convert.ToInt32(latestAppVersionNumbers[0]) > Convert.ToInt32(installedAppVersionNumbers[0]))
                {
                    return AppVersionType.Major;
                }
                else if (new Version(latestMinorAppVersion + ".0") > new Version(installedMinorAppVersion + ".0"))
                {
                    return AppVersionType.Minor;
                }

                return AppVersionType.None;
            }
            catch (Exception)
            {
                // Unparsable or missing version parts also end here, so a failed check never
                // prompts the user.
                return AppVersionType.None;
            }
        }

        public async Task<bool> IsMajorVersionLatestAsync()
        {
            AppVersionType appVersionType = await GetAppVersionTypeAsync();
            return AppVersionType.Major == appVersionType;
        }

        public async Task<bool> IsMinorVersionLatestAsync()
        {

            AppVersionType appVersionType = await GetAppVersionTypeAsync();
            return AppVersionType.Minor == appVersionType;
        }

        /// <summary>
        /// Bugs is never returned by GetAppVersionTypeAsync.
        /// </summary>
        public enum AppVersionType
        {
            Major = 1,
            Minor = 2,
            Bugs = 3,
            None = 4
        }
    }
}
