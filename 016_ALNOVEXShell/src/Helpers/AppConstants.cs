namespace ALNOVEX.Shell.Helpers
{
    internal static class AppConstants
    {
        /// <summary>
        /// App Center start string with the secret of each platform.
        /// </summary>
        internal const string AppCenterStart = "android=" + Secrets.APPCENTER_ANDROID_SECRET + ";ios=" + Secrets.APPCENTER_IOS_SECRET;
    }
}
