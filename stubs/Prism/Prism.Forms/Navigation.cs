// Stand-in for Prism 7.2 (Prism.Navigation): URI navigation over Xamarin.Forms pages, written from the parts' calls.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public enum NavigationMode
    {
        Back,
        New,
        Forward,
        Refresh
    }

    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        object this[string key] { get; }

        int Count { get; }

        IEnumerable<string> Keys { get; }

        void Add(string key, object value);

        bool ContainsKey(string key);

        T GetValue<T>(string key);

        IEnumerable<T> GetValues<T>(string key);

        bool TryGetValue<T>(string key, out T value);
    }

    public class NavigationParameters : ParametersBase, INavigationParameters
    {
        public NavigationParameters()
        {
        }

        public NavigationParameters(string query) : base(query)
        {
        }

        internal NavigationMode NavigationMode { get; set; } = NavigationMode.New;
    }

    public interface INavigationResult
    {
        bool Success { get; }

        Exception Exception { get; }
    }

    public class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }

        public Exception Exception { get; set; }
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);

        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware
    {
    }

    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    public interface IInitializeAsync
    {
        Task InitializeAsync(INavigationParameters parameters);
    }

    public interface IDestructible
    {
        void Destroy();
    }

    public interface IConfirmNavigation
    {
        bool CanNavigate(INavigationParameters parameters);
    }

    public interface IConfirmNavigationAsync
    {
        Task<bool> CanNavigateAsync(INavigationParameters parameters);
    }

    public interface INavigationService
    {
        Task<INavigationResult> GoBackAsync();

        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);

        Task<INavigationResult> GoBackAsync(INavigationParameters parameters, bool? useModalNavigation, bool animated);

        Task<INavigationResult> NavigateAsync(Uri uri);

        Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters);

        Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters, bool? useModalNavigation, bool animated = true);

        Task<INavigationResult> NavigateAsync(string name);

        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);

        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation, bool animated = true);
    }

    /// <summary>Navigation names of the pages registered for navigation.</summary>
    public static class PageNavigationRegistry
    {
        static readonly Dictionary<string, Type> _pages = new Dictionary<string, Type>();

        public static void Register(string name, Type pageType)
        {
            lock (_pages)
            {
                _pages[name] = pageType;
            }
        }

        public static Type GetPageType(string name)
        {
            lock (_pages)
            {
                return _pages.TryGetValue(name, out var type) ? type : null;
            }
        }

        public static string GetPageName(Type pageType)
        {
            lock (_pages)
            {
                return _pages.FirstOrDefault(p => p.Value == pageType).Key ?? pageType.Name;
            }
        }
    }

    public static class INavigationParametersExtensions
    {
        public static NavigationMode GetNavigationMode(this INavigationParameters parameters) =>
            (parameters as NavigationParameters)?.NavigationMode ?? NavigationMode.New;
    }

    public static class INavigationServiceExtensions
    {
        /// <summary>The navigation path from the main page to this service's page, e.g.
        /// <c>/FitnessMasterDetailPage/CustomNavigationPage/SessionHomePage/X?useModalNavigation=true</c>.</summary>
        public static string GetNavigationUriPath(this INavigationService navigationService)
        {
            var mainPage = Application.Current?.MainPage;
            var page = (navigationService as IPageAware)?.Page ?? PageUtilities.GetCurrentPage(mainPage);
            var names = new List<string>();
            while (page != null)
            {
                if (page.Parent is NavigationPage navigationPage)
                {
                    var stack = navigationPage.Navigation.NavigationStack.ToList();
                    var index = stack.IndexOf(page);
                    for (var i = index < 0 ? stack.Count - 1 : index; i >= 0; i--)
                    {
                        names.Add(PageNavigationRegistry.GetPageName(stack[i].GetType()));
                    }
                    page = navigationPage;
                    continue;
                }
                names.Add(PageNavigationRegistry.GetPageName(page.GetType()));
                if (page.Parent is Page parent)
                {
                    page = parent;
                    continue;
                }
                var modals = mainPage?.Navigation.ModalStack.ToList() ?? new List<Page>();
                var modalIndex = modals.IndexOf(page);
                if (modalIndex < 0)
                {
                    break;
                }
                names[names.Count - 1] += "?useModalNavigation=true";
                page = PageUtilities.GetOnNavigatedToTarget(modalIndex > 0 ? modals[modalIndex - 1] : mainPage);
            }
            names.Reverse();
            return "/" + string.Join("/", names);
        }
    }

    /// <summary>Each page's navigation service: navigates relative to its page (the main page when it has none).</summary>
    public class PageNavigationService : INavigationService, IPageAware
    {
        static int _busy;
        readonly IContainerProvider _container;

        public PageNavigationService(IContainerProvider container)
        {
            _container = container;
        }

        public Page Page { get; set; }

        public Task<INavigationResult> GoBackAsync() => GoBackAsync(null, null, true);

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters) => GoBackAsync(parameters, null, true);

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters, bool? useModalNavigation, bool animated) =>
            Run(() => GoBackInternal(parameters, useModalNavigation, animated));

        public Task<INavigationResult> NavigateAsync(Uri uri) => NavigateAsync(uri, null, null, true);

        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters) => NavigateAsync(uri, parameters, null, true);

        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters, bool? useModalNavigation, bool animated = true) =>
            NavigateAsync(uri.IsAbsoluteUri ? uri.PathAndQuery : uri.OriginalString, parameters, useModalNavigation, animated);

        public Task<INavigationResult> NavigateAsync(string name) => NavigateAsync(name, null, null, true);

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters) => NavigateAsync(name, parameters, null, true);

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters, bool? useModalNavigation, bool animated = true) =>
            Run(() => NavigateInternal(name, parameters, useModalNavigation, animated));

        /// <summary>Runs a navigation; while one runs, pops are not taken for the user's back button.</summary>
        internal static async Task<INavigationResult> Run(Func<Task<bool>> navigation)
        {
            Interlocked.Increment(ref _busy);
            try
            {
                var success = await navigation();
                return new NavigationResult { Success = success, Exception = success ? null : new InvalidOperationException("Navigation was cancelled or had no page to go back to.") };
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"Navigation failed: {ex}");
                return new NavigationResult { Success = false, Exception = ex };
            }
            finally
            {
                Interlocked.Decrement(ref _busy);
            }
        }

        async Task<bool> NavigateInternal(string path, INavigationParameters given, bool? useModalNavigation, bool animated)
        {
            path = path?.Trim();
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("The navigation path is empty.", nameof(path));
            }
            var segments = path.Split('/').Where(s => s.Length > 0).ToList();
            var application = Application.Current;
            var mainPage = application.MainPage;
            var created = new List<(Page Page, NavigationParameters Parameters)>();
            var replaced = new List<Page>();
            var current = Page ?? mainPage;
            if (path.StartsWith("/") || current == null)
            {
                var from = PageUtilities.GetCurrentPage(mainPage);
                if (from != null && !await CanNavigate(from, Segment(segments[0], given, NavigationMode.New).Parameters))
                {
                    return false;
                }
                var root = await CreatePage(segments[0], given, created);
                await ProcessSegments(root, segments, 1, given, useModalNavigation, animated, created, replaced);
                if (mainPage != null)
                {
                    replaced.AddRange(mainPage.Navigation.ModalStack);
                    while (mainPage.Navigation.ModalStack.Count > 0)
                    {
                        await mainPage.Navigation.PopModalAsync(false);
                    }
                    replaced.Add(mainPage);
                }
                application.MainPage = root;
                Navigated(from, created, replaced);
                return true;
            }
            if (current.Parent is FlyoutPage owner && owner.Flyout == current)
            {
                current = owner;
            }
            var fromPage = PageUtilities.GetOnNavigatedToTarget(current);
            if (!await CanNavigate(fromPage, Segment(segments[0], given, NavigationMode.New).Parameters))
            {
                return false;
            }
            await ProcessSegments(current, segments, 0, given, useModalNavigation, animated, created, replaced);
            Navigated(fromPage, created, replaced);
            return true;
        }

        /// <summary>Puts the segments from <paramref name="index"/> on under <paramref name="current"/>.</summary>
        async Task ProcessSegments(Page current, List<string> segments, int index, INavigationParameters given, bool? useModalNavigation, bool animated,
            List<(Page, NavigationParameters)> created, List<Page> replaced)
        {
            if (index >= segments.Count)
            {
                return;
            }
            var (name, parameters) = Segment(segments[index], given, NavigationMode.New);
            if (parameters.ContainsKey("useModalNavigation"))
            {
                useModalNavigation = parameters.GetValue<bool>("useModalNavigation");
            }
            var pageType = PageNavigationRegistry.GetPageType(name);
            if (current is TabbedPage tabbed)
            {
                var tab = tabbed.Children.FirstOrDefault(c => c.GetType() == pageType || (c as NavigationPage)?.RootPage?.GetType() == pageType);
                if (tab != null)
                {
                    tabbed.CurrentPage = tab;
                    await ProcessSegments(tab, segments, index + 1, given, useModalNavigation, animated, created, replaced);
                    return;
                }
            }
            var next = await CreatePage(segments[index], given, created);
            switch (current)
            {
                case FlyoutPage masterDetail:
                    await ProcessSegments(next, segments, index + 1, given, useModalNavigation, animated, created, replaced);
                    if (masterDetail.Detail != null)
                    {
                        replaced.Add(masterDetail.Detail);
                    }
                    masterDetail.Detail = next;
                    // This stub always closes the flyout, whereas Prism 7.2 lets the page or its
                    // view model keep it open through
                    // IMasterDetailPageOptions.IsPresentedAfterNavigation.
                    masterDetail.IsPresented = false;
                    return;
                // As in Prism 7.2, an empty navigation page takes the next page as its root, modal or not.
                case NavigationPage navigationPage when !(next is NavigationPage) && (useModalNavigation != true || navigationPage.Navigation.NavigationStack.Count == 0):
                    await navigationPage.PushAsync(next, animated && navigationPage.Navigation.NavigationStack.Count > 0);
                    break;
                default:
                    if (useModalNavigation ?? (next is NavigationPage || !(current.Parent is NavigationPage)))
                    {
                        await current.Navigation.PushModalAsync(next, animated);
                    }
                    else
                    {
                        await current.Navigation.PushAsync(next, animated);
                    }
                    break;
            }
            await ProcessSegments(next, segments, index + 1, given, useModalNavigation, animated, created, replaced);
        }

        async Task<bool> GoBackInternal(INavigationParameters given, bool? useModalNavigation, bool animated)
        {
            var mainPage = Application.Current.MainPage;
            var page = Page ?? PageUtilities.GetCurrentPage(mainPage);
            var parameters = Segment(string.Empty, given, NavigationMode.Back).Parameters;
            if (page == null || !await CanNavigate(page, parameters))
            {
                return false;
            }
            var modal = useModalNavigation ?? !(page.Parent is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 1);
            Page popped;
            if (modal)
            {
                if (mainPage.Navigation.ModalStack.Count == 0)
                {
                    return false;
                }
                popped = await page.Navigation.PopModalAsync(animated);
            }
            else
            {
                popped = await page.Navigation.PopAsync(animated);
            }
            if (popped == null)
            {
                return false;
            }
            NavigatedFrom(page, parameters);
            NavigatedTo(PageUtilities.GetCurrentPage(mainPage), parameters);
            Destroy(popped, null);
            return true;
        }

        /// <summary>Creates a registered page with its own page-aware navigation service, sets up its
        /// view model and lifecycle forwarding, and initialises it (IAutoInitialize, IInitialize, IInitializeAsync).</summary>
        async Task<Page> CreatePage(string segment, INavigationParameters given, List<(Page, NavigationParameters)> created)
        {
            var (name, parameters) = Segment(segment, given, NavigationMode.New);
            var pageType = PageNavigationRegistry.GetPageType(name)
                ?? throw new InvalidOperationException($"No page is registered for navigation under the name '{name}'.");
            var navigationService = new PageNavigationService(_container);
            var page = (Page)_container.Resolve(pageType, (typeof(INavigationService), navigationService));
            navigationService.Page = page;
            ConfigurePage(page);
            created.Add((page, parameters));
            await PageUtilities.InvokeViewAndViewModelActionAsync<object>(page, async target =>
            {
                if (target is IAutoInitialize)
                {
                    parameters.AutoInitialize(target);
                }
                (target as IInitialize)?.Initialize(parameters);
                if (target is IInitializeAsync initializeAsync)
                {
                    await initializeAsync.InitializeAsync(parameters);
                }
            });
            return page;
        }

        static void ConfigurePage(Page page)
        {
            if (ViewModelLocator.GetAutowireViewModel(page) == null && (page.BindingContext == null || ViewModelLocationProvider.IsRegistered(page.GetType())))
            {
                ViewModelLocator.SetAutowireViewModel(page, true);
            }
            PageUtilities.AddLifecycleForwarding(page);
            if (page is NavigationPage navigationPage)
            {
                navigationPage.Popped += (s, e) => OnSystemBack(e.Page, navigationPage.CurrentPage);
            }
            if (page is TabbedPage tabbed)
            {
                foreach (var child in tabbed.Children)
                {
                    ConfigurePage(child);
                }
            }
        }

        /// <summary>A page popped outside a navigation call (the user's back button): it is navigated from, the page under it to, and it is destroyed.</summary>
        internal static void OnSystemBack(Page popped, Page uncovered)
        {
            if (Volatile.Read(ref _busy) > 0)
            {
                return;
            }
            var parameters = new NavigationParameters { NavigationMode = NavigationMode.Back };
            NavigatedFrom(PageUtilities.GetOnNavigatedToTarget(popped), parameters);
            NavigatedTo(PageUtilities.GetOnNavigatedToTarget(uncovered), parameters);
            Destroy(popped, null);
        }

        static (string Name, NavigationParameters Parameters) Segment(string segment, INavigationParameters given, NavigationMode mode)
        {
            var query = segment.IndexOf('?');
            var parameters = new NavigationParameters(query < 0 ? null : segment.Substring(query + 1)) { NavigationMode = mode };
            if (given != null)
            {
                foreach (var entry in given.Where(e => !parameters.ContainsKey(e.Key)).ToList())
                {
                    parameters.Add(entry.Key, entry.Value);
                }
            }
            return (query < 0 ? segment : segment.Substring(0, query), parameters);
        }

        static async Task<bool> CanNavigate(Page page, INavigationParameters parameters)
        {
            var result = true;
            PageUtilities.InvokeViewAndViewModelAction<IConfirmNavigation>(page, c => result &= c.CanNavigate(parameters));
            await PageUtilities.InvokeViewAndViewModelActionAsync<IConfirmNavigationAsync>(page, async c => result &= await c.CanNavigateAsync(parameters));
            return result;
        }

        static void Navigated(Page from, List<(Page Page, NavigationParameters Parameters)> created, List<Page> replaced)
        {
            NavigatedFrom(from, created[0].Parameters);
            foreach (var (page, parameters) in created)
            {
                NavigatedTo(page, parameters);
            }
            foreach (var page in replaced)
            {
                Destroy(page, null);
            }
        }

        static void NavigatedFrom(Page page, INavigationParameters parameters) =>
            PageUtilities.InvokeViewAndViewModelAction<INavigatedAware>(page, a => a.OnNavigatedFrom(parameters));

        static void NavigatedTo(Page page, INavigationParameters parameters) =>
            PageUtilities.InvokeViewAndViewModelAction<INavigatedAware>(page, a => a.OnNavigatedTo(parameters));

        /// <summary>IDestructible on the page, the pages it holds, and their view models (a view model
        /// inherited from the holding page is destroyed once).</summary>
        static void Destroy(Page page, object parentContext)
        {
            if (page == null)
            {
                return;
            }
            switch (page)
            {
                case NavigationPage navigationPage:
                    foreach (var child in navigationPage.Navigation.NavigationStack.Reverse().ToList())
                    {
                        Destroy(child, page.BindingContext);
                    }
                    break;
                case FlyoutPage masterDetail:
                    Destroy(masterDetail.Detail, page.BindingContext);
                    Destroy(masterDetail.Flyout, page.BindingContext);
                    break;
                case TabbedPage tabbed:
                    foreach (var child in tabbed.Children)
                    {
                        Destroy(child, page.BindingContext);
                    }
                    break;
            }
            (page as IDestructible)?.Destroy();
            if (page.BindingContext is IDestructible viewModel && !ReferenceEquals(page.BindingContext, page) && !ReferenceEquals(page.BindingContext, parentContext))
            {
                viewModel.Destroy();
            }
        }
    }
}
