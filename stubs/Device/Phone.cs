// Stand-in device: the phone itself. It starts the app as Android would, runs its main thread, shows the
// page in front as text and takes a person's commands (tap, type, pick, back, menu, gps, js, ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace StandIn.Device
{
    public class Phone
    {
        readonly List<object> _dialogs = new List<object>();
        List<Page> _shown = new List<Page>();
        Screen _screen;

        public Phone(string dataFolder = null)
        {
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "alnovex-device");
            Directory.CreateDirectory(DataFolder);
            Loop = new MainLoop { AfterEach = FollowPages };
            Xamarin.Forms.Device.PlatformServices = new PlatformServices(Loop, DataFolder);
            Xamarin.Forms.Device.Info = new PhoneInfo();
            Xamarin.Forms.Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            // Loaded before the app first asks DependencyService, so the XAML loader of style sheets is found.
            System.Reflection.Assembly.Load("Xamarin.Forms.Xaml");
            PlatformServices.UriOpened += uri => Print("opened " + uri);
            // Forms on Android answers these messages with native dialogs. Here each one is only
            // queued, and Show renders the first queued one in place of the page until one of its
            // targets answers it.
            MessagingCenter.Instance.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => Dialog(args));
            MessagingCenter.Instance.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => Dialog(args));
            MessagingCenter.Instance.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => Dialog(args));
        }

        public string DataFolder { get; }

        public MainLoop Loop { get; }

        /// <summary>The renderers of the pages shown, run as Android runs them.</summary>
        public NativeViews Native { get; } = new NativeViews();

        /// <summary>What the Android stand-in and the other device stand-ins plug in.</summary>
        public Func<IEnumerable<string>> Notifications { get; set; } = () => Enumerable.Empty<string>();

        public Action<int> TapNotification { get; set; } = _ => { };

        public Action Back { get; set; } = () => Application.Current?.MainPage?.SendBackButtonPressed();

        public Action<double, double> SetLocation { get; set; } = (lat, lon) => { };

        public Action<bool> SetOnline { get; set; } = _ => { };

        /// <summary>The user refuses (false) or allows (true) a permission by its name: location, notifications, storage.</summary>
        public Action<string, bool> SetPermission { get; set; } = (name, allowed) => { };

        /// <summary>
        /// Unlike Android, where OnSleep comes from the activity's lifecycle, this default calls it
        /// directly with no activity paused; Launcher.Start replaces it, and Resume likewise.
        /// </summary>
        public Action Sleep { get; set; } = () => Application.Current?.SendSleep();

        public Action Resume { get; set; } = () => Application.Current?.SendResume();

        /// <summary>Lines the device printed on its own (things opened, notifications, toasts).</summary>
        public List<string> Log { get; } = new List<string>();

        public void Print(string line)
        {
            lock (Log)
                Log.Add(line);
            Console.WriteLine("* " + line);
        }

        /// <summary>Runs the start (creating the activity and its lifecycle) on the main thread; earlier starts' timers stop.</summary>
        public void Start(Action launch)
        {
            System.Threading.Interlocked.Increment(ref PlatformServices.Starts);
            Loop.Invoke(launch);
            Loop.WaitIdle();
        }

        public string Show()
        {
            Loop.WaitIdle();
            return Loop.Invoke(() =>
            {
                _screen = new Screen();
                object dialog;
                lock (_dialogs)
                    dialog = _dialogs.FirstOrDefault();
                if (dialog != null)
                    return RenderDialog(dialog);
                _screen.Render(Application.Current, Notifications(), TapNotification);
                return _screen.Text;
            });
        }

        /// <summary>Carries out one command and returns the screen after it.</summary>
        public string Execute(string command)
        {
            var words = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return Show();
            var arg1 = words.Length > 1 ? words[1] : null;
            var rest = words.Length > 2 ? words[2] : null;
            switch (words[0])
            {
                case "show":
                    break;
                case "tap":
                    Act(arg1, null);
                    break;
                case "type":
                    Act(arg1, rest ?? "");
                    break;
                case "pick":
                    Act(arg1, rest);
                    break;
                case "enter":
                    Loop.Invoke(() =>
                    {
                        if (Target(arg1).Element is SearchBar searchBar)
                            ((ISearchBarController)searchBar).OnSearchButtonPressed();
                        else
                            ((Entry)Target(arg1).Element).SendCompleted();
                    });
                    break;
                case "back":
                    Loop.Invoke(Back);
                    break;
                case "menu":
                    Loop.Invoke(() =>
                    {
                        foreach (var md in Screen.VisibleChain(Application.Current).OfType<MasterDetailPage>())
                            md.IsPresented = !md.IsPresented;
                    });
                    break;
                case "gps":
                    SetLocation(double.Parse(arg1, System.Globalization.CultureInfo.InvariantCulture), double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "js":
                    Loop.Invoke(() => CallWebView(arg1, rest));
                    break;
                case "link":
                    Loop.Invoke(() => CallWebView(null, arg1));
                    break;
                case "store":
                    Plugin.LatestVersion.StandInDevice.LatestVersion = arg1;
                    break;
                case "offline":
                case "online":
                    SetOnline(words[0] == "online");
                    break;
                case "deny":
                case "allow":
                    Loop.Invoke(() => SetPermission(arg1, words[0] == "allow"));
                    break;
                case "sleep":
                    Loop.Invoke(Sleep);
                    break;
                case "resume":
                    Loop.Invoke(Resume);
                    break;
                case "wait":
                    return Wait(command.Trim().Substring(5));
                default:
                    return "unknown command: " + words[0] + "\ncommands: tap N, type N TEXT, enter N, pick N I, back, menu, gps LAT LON, js NAME ARG, link URL, store VERSION, offline, online, deny NAME, allow NAME, sleep, resume, wait TEXT, show, quit";
            }
            return Show();
        }

        /// <summary>Waits (up to 30 s) until the screen shows <paramref name="text"/>.</summary>
        public string Wait(string text, int seconds = 30)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            string screen;
            do
            {
                screen = Show();
                if (screen.Contains(text) || Log.ToList().Any(l => l.Contains(text)))
                    return screen;
                Thread.Sleep(100);
            }
            while (DateTime.UtcNow < end);
            throw new TimeoutException("the screen did not show \"" + text + "\":\n" + screen);
        }

        Target Target(string number)
        {
            if (_screen == null)
                Show();
            var index = int.Parse(number) - 1;
            if (index < 0 || index >= _screen.Targets.Count)
                throw new ArgumentException("nothing numbered " + number + " on the screen");
            return _screen.Targets[index];
        }

        void Act(string number, string value)
        {
            var target = Target(number);
            Loop.Invoke(() => target.Act(value));
        }

        void Dialog(object args)
        {
            lock (_dialogs)
                _dialogs.Add(args);
        }

        string RenderDialog(object dialog)
        {
            void Answer(object result)
            {
                lock (_dialogs)
                    _dialogs.Remove(dialog);
                switch (dialog)
                {
                    case AlertArguments alert: alert.SetResult((bool)result); break;
                    case ActionSheetArguments sheet: sheet.SetResult((string)result); break;
                    case PromptArguments prompt: prompt.SetResult((string)result); break;
                }
            }
            var text = new System.Text.StringBuilder();
            void Button(string label, object result)
            {
                _screen.Targets.Add(new Target { Kind = "button", Text = label, Act = _ => Answer(result) });
                text.AppendLine("[" + _screen.Targets.Count + "] button " + label);
            }
            switch (dialog)
            {
                case AlertArguments alert:
                    text.AppendLine("== ALERT \"" + alert.Title + "\" ==").AppendLine(alert.Message);
                    if (alert.Accept != null)
                        Button(alert.Accept, true);
                    if (alert.Cancel != null)
                        Button(alert.Cancel, false);
                    break;
                case ActionSheetArguments sheet:
                    text.AppendLine("== ACTIONS \"" + sheet.Title + "\" ==");
                    foreach (var choice in sheet.Buttons ?? Enumerable.Empty<string>())
                        Button(choice, choice);
                    if (sheet.Destruction != null)
                        Button(sheet.Destruction, sheet.Destruction);
                    if (sheet.Cancel != null)
                        Button(sheet.Cancel, sheet.Cancel);
                    break;
                case PromptArguments prompt:
                    text.AppendLine("== PROMPT \"" + prompt.Title + "\" ==").AppendLine(prompt.Message);
                    _screen.Targets.Add(new Target { Kind = "entry", Text = prompt.Placeholder, Act = value => Answer(value) });
                    text.AppendLine("[1] entry (type 1 TEXT answers)");
                    Button(prompt.Cancel, null);
                    break;
            }
            return text.ToString();
        }

        /// <summary>Calls a page callback, or with no name follows the link <paramref name="arg"/> in the page.</summary>
        void CallWebView(string name, string arg)
        {
            var page = Screen.VisibleChain(Application.Current).LastOrDefault();
            var web = page == null ? null : Descendants(page).FirstOrDefault(e => e.GetType().GetMethod("StandInInvokeCallback") != null);
            if (web == null)
                throw new InvalidOperationException("no web view on the screen");
            if (name == null)
                web.GetType().GetMethod("StandInNavigate").Invoke(web, new object[] { arg });
            else
                web.GetType().GetMethod("StandInInvokeCallback").Invoke(web, new object[] { name, arg });
        }

        static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var inner in Descendants(child))
                    yield return inner;
            }
        }

        /// <summary>
        /// As a platform does: pages in front are enabled (so alerts show) and get Appearing, pages that
        /// leave the front get Disappearing; then their renderers run.
        /// </summary>
        void FollowPages()
        {
            var app = Application.Current;
            if (app?.MainPage == null)
                return;
            var chain = Screen.VisibleChain(app);
            foreach (var page in chain.Where(p => !p.IsPlatformEnabled))
                typeof(VisualElement).GetProperty(nameof(VisualElement.IsPlatformEnabled)).SetValue(page, true);
            if (chain.SequenceEqual(_shown))
            {
                Native.Follow(app, chain, false);
                return;
            }
            var old = _shown;
            _shown = chain;
            foreach (var page in old.Where(p => !chain.Contains(p)).Reverse())
                page.SendDisappearing();
            foreach (var page in chain.Where(p => !old.Contains(p)))
                page.SendAppearing();
            Native.Follow(app, chain, true);
        }
    }
}
