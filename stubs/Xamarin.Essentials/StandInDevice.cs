// Stand-in for Xamarin.Essentials: what the stand-in device sets (network, location, permission
// answers, app and device facts) and what it reads back (the list of things the app opened).
using System;
using System.Collections.Generic;
using System.IO;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Device input for the Xamarin.Essentials stand-in (also read by the plugin stand-ins).
    /// </summary>
    public static class StandInDevice
    {
        private static NetworkAccess _networkAccess = NetworkAccess.Internet;

        /// <summary>
        /// Network state; setting a new value raises Connectivity.ConnectivityChanged on the
        /// setting thread.
        /// </summary>
        public static NetworkAccess NetworkAccess
        {
            get => _networkAccess;
            set
            {
                if (_networkAccess == value)
                {
                    return;
                }
                _networkAccess = value;
                Connectivity.OnConnectivityChanged(value);
            }
        }

        /// <summary>
        /// The device's location; null when none is known.
        /// </summary>
        public static Location Location { get; set; }

        /// <summary>
        /// Permission names the user refused ("Location", ...); every other permission is granted.
        /// </summary>
        public static ISet<string> DeniedPermissions { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static string AppDataDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "alnovex-device-" + Environment.UserName);

        public static string AppName { get; set; } = "ALNOVEX";

        public static string AppPackageName { get; set; } = "com.alnovex.shell";

        public static string AppVersion { get; set; } = "1.0.0";

        public static string AppBuild { get; set; } = "1";

        public static string Model { get; set; } = "Stand-in phone";

        public static DeviceType DeviceType { get; set; } = DeviceType.Physical;

        public static DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo(1080, 2340, 2.75);

        /// <summary>
        /// Everything the app opened (web addresses, "tel:" numbers, store pages), oldest first.
        /// </summary>
        public static IList<string> Opened { get; } = new List<string>();

        public static event Action<string> ItemOpened;

        internal static void Open(string uri)
        {
            lock (Opened)
            {
                Opened.Add(uri);
            }
            ItemOpened?.Invoke(uri);
        }
    }
}
