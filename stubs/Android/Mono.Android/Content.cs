// Stand-in for Android (not the real Mono.Android): Android.Content, Android.Content.Res and Android.Content.PM.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string AlarmService = "alarm";

        public virtual string PackageName => StandInDevice.PackageName;
        public virtual Context ApplicationContext => StandInDevice.Application;
        public Resources Resources { get; } = new Resources();
        public AssetManager Assets { get; } = new AssetManager();
        public PackageManager PackageManager { get; } = new PackageManager();
        public Looper MainLooper => Looper.MainLooper;
        public Java.IO.File FilesDir => new Java.IO.File(StandInDevice.Folder("files"));
        public Java.IO.File CacheDir => new Java.IO.File(StandInDevice.Folder("cache"));

        public Java.IO.File GetExternalFilesDir(string type)
        {
            return new Java.IO.File(string.IsNullOrEmpty(type) ? StandInDevice.Folder("external", "files") : StandInDevice.Folder("external", "files", type));
        }

        public virtual object GetSystemService(string name)
        {
            switch (name)
            {
                case LocationService:
                    return new Locations.LocationManager();
                case NotificationService:
                    return new NotificationManager();
                default:
                    // Any other name gives null, so AlarmService (declared above) gives no
                    // AlarmManager here, unlike Android.
                    return null;
            }
        }

        public virtual void StartActivity(Intent intent)
        {
            StandInDevice.StartActivity(this, intent);
        }

        public virtual void StartService(Intent intent)
        {
            StandInDevice.StartService(this, intent);
        }

        public virtual void StartForegroundService(Intent intent)
        {
            // This is the same as StartService, so a service started this way that never calls
            // StartForeground is not stopped or reported, as it would be on Android.
            StandInDevice.StartService(this, intent);
        }

        public virtual void SendBroadcast(Intent intent)
        {
            StandInDevice.SendBroadcast(this, intent);
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return StandInDevice.GetPreferences(name);
        }
    }

    public class ContextWrapper : Context
    {
    }

    public enum FileCreationMode
    {
        Private = 0
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        ClearTask = 0x8000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
        NoHistory = 0x40000000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string CategoryHome = "android.intent.category.HOME";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        private Bundle _extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public Intent(Intent other)
        {
            Action = other.Action;
            Data = other.Data;
            Type = other.Type;
            Flags = other.Flags;
            ComponentType = other.ComponentType;
            Categories.AddRange(other.Categories);
            if (other._extras != null)
            {
                _extras = new Bundle(other._extras);
            }
            StandInData = other.StandInData;
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        /// <summary>MIME type.</summary>
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public List<string> Categories { get; } = new List<string>();
        /// <summary>The activity, service or receiver class the intent is addressed to (stand-in: a .NET type).</summary>
        public Type ComponentType { get; set; }
        /// <summary>Extra data the stand-in carries with the intent (a geofencing event).</summary>
        public object StandInData { get; set; }
        public Bundle Extras => _extras == null ? null : new Bundle(_extras);

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            Categories.Add(category);
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        private Bundle ExtrasToWrite => _extras ?? (_extras = new Bundle());

        public Intent PutExtra(string name, string value) { ExtrasToWrite.PutString(name, value); return this; }
        public Intent PutExtra(string name, int value) { ExtrasToWrite.PutInt(name, value); return this; }
        public Intent PutExtra(string name, long value) { ExtrasToWrite.PutLong(name, value); return this; }
        public Intent PutExtra(string name, bool value) { ExtrasToWrite.PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, double value) { ExtrasToWrite.PutDouble(name, value); return this; }

        public Intent PutExtras(Bundle extras)
        {
            ExtrasToWrite.PutAll(extras);
            return this;
        }

        public bool HasExtra(string name) => _extras != null && _extras.ContainsKey(name);
        public string GetStringExtra(string name) => _extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => _extras == null ? defaultValue : _extras.GetInt(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => _extras == null ? defaultValue : _extras.GetLong(name, defaultValue);
        public bool GetBooleanExtra(string name, bool defaultValue) => _extras == null ? defaultValue : _extras.GetBoolean(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => _extras == null ? defaultValue : _extras.GetDouble(name, defaultValue);

        public override string ToString()
        {
            return "Intent { " + string.Join(" ", new[] { Action, Data?.ToString(), Type, ComponentType?.Name }.Where(s => s != null)) + " }";
        }
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public class BroadcastReceiver : Java.Lang.Object
    {
        public virtual void OnReceive(Context context, Intent intent)
        {
        }
    }

    public sealed class ClipData : Java.Lang.Object
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public interface ISharedPreferences
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        bool GetBoolean(string key, bool defValue);
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        float GetFloat(string key, float defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        bool Commit();
        void Apply();
    }

    /// <summary>A preferences file kept in memory and written as "key\ttype\tvalue" lines under DataFolder/shared_prefs.</summary>
    internal class SharedPreferences : ISharedPreferences
    {
        private readonly string _path;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public SharedPreferences(string path)
        {
            _path = path;
            if (File.Exists(path))
            {
                foreach (var parts in File.ReadAllLines(path).Select(l => l.Split(new[] { '\t' }, 3)).Where(p => p.Length == 3))
                {
                    _values[parts[0]] = Parse(parts[1], parts[2]);
                }
            }
        }

        private static object Parse(string type, string text)
        {
            switch (type)
            {
                case "b": return bool.Parse(text);
                case "i": return int.Parse(text);
                case "l": return long.Parse(text);
                case "f": return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                default: return Uri.UnescapeDataString(text);
            }
        }

        public IDictionary<string, object> All { get { lock (_values) { return new Dictionary<string, object>(_values); } } }
        public bool Contains(string key) { lock (_values) { return _values.ContainsKey(key); } }
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public string GetString(string key, string defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        private T Get<T>(string key, T defValue)
        {
            lock (_values)
            {
                // A stored value of another type gives the default here, whereas Android throws
                // ClassCastException (for example GetInt on a key saved by PutString).
                return _values.TryGetValue(key, out var value) && value is T typed ? typed : defValue;
            }
        }

        private void Save(Dictionary<string, object> changes, bool clear)
        {
            lock (_values)
            {
                if (clear)
                {
                    _values.Clear();
                }
                foreach (var change in changes)
                {
                    if (change.Value == null)
                    {
                        _values.Remove(change.Key);
                    }
                    else
                    {
                        _values[change.Key] = change.Value;
                    }
                }
                File.WriteAllLines(_path, _values.Select(v => v.Key + "\t" + Type(v.Value) + "\t" + Text(v.Value)));
            }
        }

        private static string Type(object value) => value is bool ? "b" : value is int ? "i" : value is long ? "l" : value is float ? "f" : "s";

        private static string Text(object value) => value is float f ? f.ToString(System.Globalization.CultureInfo.InvariantCulture) : value is string s ? Uri.EscapeDataString(s) : value.ToString();

        private class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences _owner;
            private readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
            private bool _clear;

            public Editor(SharedPreferences owner)
            {
                _owner = owner;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);

            public ISharedPreferencesEditor Clear()
            {
                _clear = true;
                return this;
            }

            public bool Commit()
            {
                // The change is written to the file before this returns, and any IO error throws
                // instead of giving false as Android does.
                _owner.Save(_changes, _clear);
                return true;
            }

            public void Apply()
            {
                // Apply writes to disk synchronously, just as Commit does, whereas Android writes
                // in the background.
                Commit();
            }

            private ISharedPreferencesEditor Put(string key, object value)
            {
                _changes[key] = value;
                return this;
            }
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        private static readonly Dictionary<int, string> _names = new Dictionary<int, string>();

        public Util.DisplayMetrics DisplayMetrics => new Util.DisplayMetrics();

        /// <summary>Every name has an id on the stand-in device (its resources are blank placeholders).</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (string.IsNullOrEmpty(name))
            {
                return 0;
            }
            var key = defType + "/" + name;
            lock (_ids)
            {
                if (!_ids.TryGetValue(key, out var id))
                {
                    // The ids are shared by all Resources instances, and defPackage is ignored.
                    // They are handed out in order of first request, so the first new "type/name"
                    // gets 0x7f400001 and the second gets 0x7f400002. Android instead returns 0
                    // for a name it doesn't have.
                    id = 0x7f400000 + _ids.Count + 1;
                    _ids[key] = id;
                    _names[id] = key;
                }
                return id;
            }
        }

        public string GetResourceName(int id)
        {
            lock (_ids)
            {
                // An unknown id gives its number as text, where Android throws
                // Resources.NotFoundException. Known names come back as "type/name", without the
                // "package:" prefix that Android adds.
                return _names.TryGetValue(id, out var name) ? name : id.ToString();
            }
        }
    }

    public class AssetManager : Java.Lang.Object
    {
        /// <summary>Opens a file of StandInDevice.AssetsFolder.</summary>
        public Stream Open(string fileName)
        {
            var path = Path.Combine(StandInDevice.AssetsFolder ?? StandInDevice.Folder("assets"), fileName);
            if (!File.Exists(path))
            {
                throw new Java.IO.FileNotFoundException(fileName);
            }
            return File.OpenRead(path);
        }

        public string[] List(string path)
        {
            var folder = Path.Combine(StandInDevice.AssetsFolder ?? StandInDevice.Folder("assets"), path);
            return Directory.Exists(folder) ? Directory.GetFileSystemEntries(folder).Select(Path.GetFileName).ToArray() : new string[0];
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        Sensor = 4,
        SensorLandscape = 6,
        SensorPortrait = 7
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    [Flags]
    public enum ConfigChanges
    {
        Locale = 4,
        Keyboard = 16,
        KeyboardHidden = 32,
        Orientation = 128,
        ScreenLayout = 256,
        UiMode = 512,
        ScreenSize = 1024,
        SmallestScreenSize = 2048
    }

    [Flags]
    public enum PackageInfoFlags
    {
        None = 0
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
        public long LongVersionCode => VersionCode;
    }

    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // Any package name gets an answer carrying the device's version, whereas Android
            // throws NameNotFoundException for a package that isn't installed.
            return new PackageInfo { PackageName = packageName, VersionName = StandInDevice.VersionName, VersionCode = StandInDevice.VersionCode };
        }
    }
}
