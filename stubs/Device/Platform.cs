// Stand-in device: the Xamarin.Forms platform services that Android would provide (main thread, timers,
// sizes, streams, storage), so that Forms pages load, bind and navigate on this machine.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace StandIn.Device
{
    public class PlatformServices : IPlatformServices
    {
        readonly MainLoop _loop;
        static readonly HttpClient Http = new HttpClient();

        public PlatformServices(MainLoop loop, string dataFolder)
        {
            _loop = loop;
            DataFolder = dataFolder;
        }

        public string DataFolder { get; }

        /// <summary>Divides every timer interval: a run may let the device fire its timers sooner.</summary>
        public static double TimeScale { get; set; } = 1;

        public static event Action<Uri> UriOpened;

        public bool IsInvokeRequired => !_loop.IsMainThread;

        /// <summary>
        /// Always Light here, whereas Android reports Dark when the system's night mode is on.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Xamarin.Forms.Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _loop.Post(_ => action(), null);

        public Ticker CreateTicker() => new LoopTicker(_loop);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public string GetMD5Hash(string input) => GetHash(input);

        /// <summary>
        /// The size comes from this table alone; useOldSizes and targetElementType change nothing
        /// here, while Android also weighs useOldSizes.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: case NamedSize.Subtitle: return 20;
                case NamedSize.Header: case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default here; Android looks the name up among its system colours.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            // The status code is not checked, so an error response's body comes back as the
            // stream, where Android's service returns null for a failed request.
            var response = await Http.GetAsync(uri, cancellationToken);
            return await response.Content.ReadAsStreamAsync();
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage(Path.Combine(DataFolder, "isolated"));

        public void OpenUriAction(Uri uri) => UriOpened?.Invoke(uri);

        /// <summary>Counts the app's starts: a timer of an earlier start stops, as the process that set it is gone.</summary>
        internal static int Starts;

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            var due = Scaled(interval);
            var start = Starts;
            timer = new Timer(_ => _loop.Post(__ =>
            {
                if (start == Starts && callback())
                    timer.Change(Scaled(interval), Timeout.Infinite);
                else
                    timer.Dispose();
            }, null), null, due, Timeout.Infinite);
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// Every view measures 100 by 20 here, whatever its content or constraints, where Android
        /// measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        internal static int Scaled(TimeSpan interval) => (int)Math.Max(1, interval.TotalMilliseconds / TimeScale);

        class LoopTicker : Ticker
        {
            readonly MainLoop _loop;
            Timer _timer;

            public LoopTicker(MainLoop loop) => _loop = loop;

            protected override void EnableTimer() => _timer = new Timer(_ => _loop.Post(__ => SendSignals(), null), null, 16, 16);

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        class FolderStorage : IIsolatedStorageFile
        {
            readonly string _root;

            public FolderStorage(string root)
            {
                _root = root;
                Directory.CreateDirectory(root);
            }

            string Full(string path) => Path.Combine(_root, path);

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }
}
