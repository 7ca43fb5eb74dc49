// Stand-in for Xamarin.Essentials: the members the app calls, answered from StandInDevice.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => StandInDevice.NetworkAccess;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        internal static void OnConnectivityChanged(NetworkAccess access)
        {
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access));
        }
    }

    public static class MainThread
    {
        /// <summary>
        /// Runs at once when called on the main thread, else queues it there.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (Xamarin.Forms.Device.IsInvokeRequired)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
            }
            else
            {
                action();
            }
        }
    }

    public static class FileSystem
    {
        public static string AppDataDirectory
        {
            get
            {
                Directory.CreateDirectory(StandInDevice.AppDataDirectory);
                return StandInDevice.AppDataDirectory;
            }
        }
    }

    public static class AppInfo
    {
        public static string Name => StandInDevice.AppName;

        public static string PackageName => StandInDevice.AppPackageName;

        public static string VersionString => StandInDevice.AppVersion;

        public static string BuildString => StandInDevice.AppBuild;
    }

    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public static class DeviceInfo
    {
        public static string Model => StandInDevice.Model;

        public static DeviceType DeviceType => StandInDevice.DeviceType;
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        /// <summary>
        /// Width in pixels.
        /// </summary>
        public double Width { get; }

        /// <summary>
        /// Height in pixels.
        /// </summary>
        public double Height { get; }

        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo => StandInDevice.MainDisplayInfo;
    }

    /// <summary>
    /// Android's start calls these; the stand-in device needs nothing from them.
    /// </summary>
    public static class Platform
    {
        public static void Init(object activity, object bundle)
        {
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, object grantResults)
        {
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            return OpenAsync(new Uri(uri));
        }

        public static Task OpenAsync(Uri uri)
        {
            StandInDevice.Open(uri.OriginalString);
            return Task.CompletedTask;
        }

        /// <summary>
        /// This always answers true after recording the address, whereas Xamarin.Essentials answers
        /// false when no app on the device can open it.
        /// </summary>
        public static Task<bool> TryOpenAsync(Uri uri)
        {
            StandInDevice.Open(uri.OriginalString);
            return Task.FromResult(true);
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        /// <summary>
        /// The launch mode is ignored here; Xamarin.Essentials uses it to choose between an in-app
        /// browser and the external one.
        /// </summary>
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            StandInDevice.Open(new Uri(uri).OriginalString);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        /// <summary>
        /// This only records a tel: address, whereas Xamarin.Essentials throws
        /// FeatureNotSupportedException on a device that cannot place calls.
        /// </summary>
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                throw new ArgumentNullException(nameof(number));
            }
            StandInDevice.Open("tel:" + number);
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public static double CalculateDistance(Location locationStart, Location locationEnd, DistanceUnits units)
        {
            return CalculateDistance(locationStart.Latitude, locationStart.Longitude, locationEnd.Latitude, locationEnd.Longitude, units);
        }

        /// <summary>
        /// Great-circle (haversine) distance on a sphere of the earth's mean radius.
        /// </summary>
        public static double CalculateDistance(double latitudeStart, double longitudeStart, double latitudeEnd, double longitudeEnd, DistanceUnits units)
        {
            var radius = units == DistanceUnits.Kilometers ? 6371.0 : 3958.8;
            var dLat = ToRadians(latitudeEnd - latitudeStart);
            var dLon = ToRadians(longitudeEnd - longitudeStart);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                    Math.Cos(ToRadians(latitudeStart)) * Math.Cos(ToRadians(latitudeEnd)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return radius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        private static double ToRadians(double degrees) => degrees * Math.PI / 180.0;
    }

    public enum DistanceUnits
    {
        Kilometers,
        Miles
    }

    public static class Geolocation
    {
        /// <summary>
        /// The device's location, or null when it knows none; throws PermissionException when the
        /// device refused the location permission.
        /// </summary>
        public static Task<Location> GetLocationAsync()
        {
            if (StandInDevice.DeniedPermissions.Contains("Location"))
            {
                throw new PermissionException("Location permission was not granted.");
            }
            var location = StandInDevice.Location;
            return Task.FromResult(location == null ? null : new Location(location.Latitude, location.Longitude));
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message)
        {
        }
    }
}
