// Stand-in for Android (not the real Mono.Android): Android.OS, Android.Net, Android.Provider, Android.Util, Android.Preferences, Android.Manifest and Android.Resource.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values;

        public Bundle()
        {
            _values = new Dictionary<string, object>();
        }

        public Bundle(Bundle other)
        {
            _values = new Dictionary<string, object>(other._values);
        }

        public ICollection<string> KeySet() => _values.Keys.ToList();
        public bool ContainsKey(string key) => _values.ContainsKey(key);
        public bool IsEmpty => _values.Count == 0;
        public int Size() => _values.Count;
        public object Get(string key) => _values.TryGetValue(key, out var value) ? value : null;
        public void Remove(string key) => _values.Remove(key);

        public void PutAll(Bundle other)
        {
            foreach (var pair in other._values)
            {
                _values[pair.Key] = pair.Value;
            }
        }

        public void PutString(string key, string value) => _values[key] = value;
        public void PutInt(string key, int value) => _values[key] = value;
        public void PutLong(string key, long value) => _values[key] = value;
        public void PutBoolean(string key, bool value) => _values[key] = value;
        public void PutDouble(string key, double value) => _values[key] = value;

        /// <summary>
        /// A value of any type comes back through ToString, so a stored int 5 gives "5", whereas
        /// Android returns null for a value that is not a string.
        /// </summary>
        public string GetString(string key) => Get(key)?.ToString();
        public string GetString(string key, string defaultValue) => GetString(key) ?? defaultValue;
        public int GetInt(string key, int defaultValue = 0) => Get(key) is int value ? value : defaultValue;
        public long GetLong(string key, long defaultValue = 0) => Get(key) is long value ? value : defaultValue;
        public bool GetBoolean(string key, bool defaultValue = false) => Get(key) is bool value ? value : defaultValue;
        public double GetDouble(string key, double defaultValue = 0) => Get(key) is double value ? value : defaultValue;
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33
    }

    public static class Build
    {
        public static string Manufacturer => "StandIn";
        public static string Model => "StandIn Phone";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)StandInDevice.SdkInt;
            /// <summary>
            /// Release stays "11" whatever SdkInt is set to, whereas a real device reports the
            /// release that matches its API level.
            /// </summary>
            public static string Release => "11";
        }
    }

    /// <summary>The stand-in has one message loop: the app's main thread.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();

        public static Looper MyLooper() => MainLooper;

        public static void Prepare()
        {
        }
    }

    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        /// <summary>
        /// The looper is ignored, and every post goes to the app's main thread whichever looper is
        /// passed.
        /// </summary>
        public Handler(Looper looper)
        {
        }

        public bool Post(Action action)
        {
            StandInDevice.RunOnMainThread(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Task.Delay(TimeSpan.FromMilliseconds(Math.Max(0, delayMillis))).ContinueWith(_ => StandInDevice.RunOnMainThread(action));
            return true;
        }
    }

    public static class Environment
    {
        public static string DirectoryDownloads => "Download";
        public static string DirectoryDocuments => "Documents";
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(StandInDevice.Folder("sdcard"));

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(StandInDevice.Folder("sdcard", type));
        }
    }

    public static class SystemClock
    {
        private static readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();

        public static long ElapsedRealtime() => _clock.ElapsedMilliseconds;
        public static long UptimeMillis() => _clock.ElapsedMilliseconds;
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public string Scheme => _text.Contains(":") ? _text.Substring(0, _text.IndexOf(':')) : null;

        public override string ToString() => _text;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public const string ActionAppNotificationSettings = "android.settings.APP_NOTIFICATION_SETTINGS";
        public const string ExtraAppPackage = "android.provider.extra.APP_PACKAGE";
    }

    public static class UserDictionary
    {
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = StandInDevice.Density;
        public float ScaledDensity { get; set; } = StandInDevice.Density;
        public int DensityDpi => (int)(Density * 160);
        public float Xdpi => Density * 160;
        public float Ydpi => Density * 160;
        public int WidthPixels { get; set; } = StandInDevice.WidthPixels;
        public int HeightPixels { get; set; } = StandInDevice.HeightPixels;
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
                default: return value;
            }
        }
    }

    public static class Log
    {
        /// <summary>
        /// Log calls only write to the console and return 0, whereas Android's Log methods return
        /// the number of bytes written.
        /// </summary>
        public static int Debug(string tag, string message) { Console.WriteLine(tag + ": " + message); return 0; }
        public static int Info(string tag, string message) { Console.WriteLine(tag + ": " + message); return 0; }
        public static int Error(string tag, string message) { Console.WriteLine(tag + ": " + message); return 0; }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            return context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessBackgroundLocation = "android.permission.ACCESS_BACKGROUND_LOCATION";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string Camera = "android.permission.CAMERA";
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
        }
    }

    public static class Resource
    {
        public static class Id
        {
            public const int Content = 16908290;
            public const int Home = 16908332;
        }
    }
}
