/*
 * Holds the iOS Info.plist key names for the app's short version and build number.
 */
namespace ALNOVEX.Mobile.Common.Services.Shared
{
    public class ApplicationInfoConstants
    {
        public const string CFBundleShortVersionString = "CFBundleShortVersionString";
        public const string CFBundleVersion = "CFBundleVersion";
    }
}
