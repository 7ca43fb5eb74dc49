/*
 * Reads the running app's build number and version name from the Android package manager, and
 * returns null when the lookup fails.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;

namespace ALNOVEX.Mobile.Common.Services.Android.Services
{
    /// <summary>
    /// Application Info Service for Android os
    /// </summary>
    public class ApplicationInfoService : IApplicationInfoService
    {
        public string GetBuild()

        {
            try
            {
                var context = Application.Context;
                // VersionCode is the integer build number, returned as text. Flag 0 requests no
                // extra package details.
                return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode.ToString();
            }
            catch (System.Exception)
            {
            }
            // Any exception is swallowed, so callers get null instead of an error and must handle
            // it.
            return null;
        }

        public string GetVersion()
        {
            try
            {
                var context = Application.Context;
                return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
            }
            catch (System.Exception)
            {
            }
            return null;
        }
    }
}
