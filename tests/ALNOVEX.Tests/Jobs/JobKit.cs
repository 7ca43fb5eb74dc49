using System;
using System.IO;
using System.Runtime.CompilerServices;
using ALNOVEX.Stubs.Server;
using Prism;
using Prism.Common;
using Prism.Ioc;
using Prism.Navigation;
using StandIn.Device;
using Xamarin.Forms;

namespace ALNOVEX.Tests.Jobs
{
    /// <summary>
    /// Starts the program the way the README does: the stand-in Server (in-process, on a free port, reached through
    /// HTTPS_PROXY/HTTP_PROXY) and the stand-in device launching MainActivity.
    /// </summary>
    public static class JobKit
    {
        public static ServerHandle Server { get; private set; }

        static readonly string _stateFolder = Directory.CreateTempSubdirectory("alnovex-tests-server-").FullName;

        /// <summary>Before any HTTP client is made, the app's calls are pointed at the Server; loopback stays direct.</summary>
        [ModuleInitializer]
        internal static void StartServer()
        {
            Server = StubServer.StartAsync(0, null, _stateFolder).GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("HTTPS_PROXY", Server.ProxyUrl);
            Environment.SetEnvironmentVariable("HTTP_PROXY", Server.ProxyUrl);
            Environment.SetEnvironmentVariable("NO_PROXY", "127.0.0.1,localhost");
            Environment.SetEnvironmentVariable("HOME", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "alnovex-tests-home-" + Environment.ProcessId)).FullName);
        }

        /// <summary>A new Server on the same port and saved state, as the next start of the program runs one.</summary>
        public static void RestartServer()
        {
            var port = Server.ProxyPort;
            Server.Dispose();
            Server = StubServer.StartAsync(port, null, _stateFolder).GetAwaiter().GetResult();
        }

        /// <summary>A first start of the app on the test phone, with the app's data cleared.</summary>
        public static Phone Launch(bool freshData = true)
        {
            var phone = TestPhone.Phone;
            while (phone.Show().Contains("== ALERT"))
                phone.Execute("tap 1");
            if (freshData)
            {
                Android.StandInDevice.DataFolder = Path.Combine(phone.DataFolder, "android");
                Android.StandInDevice.ClearData();
                if (Directory.Exists(Path.Combine(phone.DataFolder, "essentials")))
                    Directory.Delete(Path.Combine(phone.DataFolder, "essentials"), true);
            }
            Launcher.Start(phone);
            return phone;
        }

        /// <summary>Types into the entry whose line on the screen holds <paramref name="label"/>.</summary>
        public static string Type(this Phone phone, string label, string text) => phone.Execute("type " + Number(phone, label) + " " + text);

        /// <summary>Taps what the screen numbers with a line holding <paramref name="label"/>.</summary>
        public static string Tap(this Phone phone, string label) => phone.Execute("tap " + Number(phone, label));

        /// <summary>Opens a page no page of the app leads to, as a link into the app would, with the app's own navigation service.</summary>
        public static string Open(this Phone phone, string name)
        {
            phone.Loop.Invoke(() =>
            {
                var navigation = ((PrismApplicationBase)Application.Current).Container.Resolve<INavigationService>();
                ((IPageAware)navigation).Page = PageUtilities.GetCurrentPage(Application.Current.MainPage);
                navigation.NavigateAsync(name);
            });
            return phone.Wait("== " + name);
        }

        static int Number(Phone phone, string label)
        {
            foreach (var line in phone.Show().Split('\n'))
                if (line.StartsWith("[") && line.Contains(label))
                    return int.Parse(line.Substring(1, line.IndexOf(']') - 1));
            throw new InvalidOperationException("nothing on the screen holds \"" + label + "\":\n" + phone.Show());
        }
    }
}
