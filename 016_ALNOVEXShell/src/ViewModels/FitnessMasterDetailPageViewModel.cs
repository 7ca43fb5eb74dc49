/*
 * Backs the side menu of a master-detail shell. The constructor reads the user's home page from
 * the application store and picks which menu buttons show from the stored benefit name. It also
 * subscribes to navigation, hamburger-click and logout events, and Destroy removes those
 * subscriptions. Picking a menu item does several things in order: it checks connectivity, maps
 * "HomePage" to the home page or to an active session page, and records the last and current page
 * in both the fields and the application store. It then navigates the detail area and renews the
 * account context. Plan-summary and rewards eligibility are cached in the store as "true"/"false"
 * strings, so the remote requests run only while those keys are missing.
 */
using ALNOVEX.LogoModule.Services.Interfaces;
using ALNOVEX.Mobile.Common.Services.Models.Events;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.HealthDataManager.Services.Interfaces;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.NetworkSearch.Core.Helpers.Interfaces;
using ALNOVEX.Mobile.NetworkSearch.Core.Model;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.AnalyticsService;
using ALNOVEX.Mobile.SessionTracker.DataAccess;
using ALNOVEX.Mobile.SessionTracker.Models.Events;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories;
using ALNOVEX.Mobile.SessionTracking.Utilities.Models;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using ALNOVEX.Mobile.UserReview.Services;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.Shell.Helpers;
using ALNOVEX.Shell.Model;
using ALNOVEX.Shell.Model.Events;
using Prism.AppModel;
using Prism.Common;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ALNOVEX.Shell.ViewModels
{
    /// <summary>
    /// Prism calls Initialize with the navigation parameters of this page, and the class uses that
    /// call to keep page tracking in step with the "pageId" parameter.
    /// </summary>
    public class FitnessMasterDetailPageViewModel : ViewModelBase, IInitialize
    {
        private readonly IAccountContextService _accountContextService;
        private readonly IApplicationStore _applicationStore;
        private readonly IAccountContext _accountContext;
        private readonly IActiveSessionService _activeSessionService;
        private readonly ISessionHelperService _sessionHelperService;
        private readonly IFileLoggerService _fileLoggerService;
        private readonly IAppCenterAnalyticsService _analyticsService;
        private readonly IImageService _imageService;
        private readonly ISessionManagerService _sessionManagerService;
        private readonly IVLDSessionManagerService _vldSessionManagerService;
        private readonly IReviewService _reviewService;
        private readonly IPropertyStorageRepository _propertyStorageRepository;

        private readonly INetworkSearchHelper _networkSearchHelper;
        private readonly ICrossConnectivityHelper _crossConnectivityHelper;
        private IIdentityModuleConfig _identityModuleConfig;

        /// <summary>
        /// The three commands are created once in the constructor and exposed read-only for
        /// binding.
        /// </summary>
        private readonly ICommand _navigateCommand;
        private readonly ICommand _rewardsMenuCommand;
        private readonly ICommand _closeMenuCommand;
        private bool _havePlanSummary;
        private bool _haveRewards;

        private bool _showHomePageBtn;
        private bool _showFitnessSearchPageBtn;
        private bool _showResourceLibraryPageBtn;
        private bool _showDigitalWorkoutBtn;
        private bool _showHistoryPageBtn;
        private bool _showNewsLetterPageBtn;
        private bool _showUserProfilePageBtn;
        private bool _showRewardsMenu;
        private bool _rewardsMenuOpen;
        /// <summary>
        /// Starts true and is cleared while a menu selection is being handled, so bound items can
        /// be disabled against repeated taps.
        /// </summary>
        private bool _menuItemsEnabled = true;
        private bool _isPresented;
        private string _currentPage;
        private string _lastPage;
        /// <summary>
        /// Passed as the animated argument of NavigateAsync in OnNavigationEvent, so those
        /// transitions animate only on iOS.
        /// </summary>
        private readonly bool _isiOS;

        public ICommand NavigateCommand => _navigateCommand;
        public ICommand RewardsMenuCommand => _rewardsMenuCommand;
        public ICommand CloseMenuCommand => _closeMenuCommand;

        /// <summary>
        /// These two setters raise no change notification, so OpenRewardsMenu raises
        /// PropertyChanged itself after toggling the backing fields.
        /// </summary>
        public bool HavePlanSummary { get => _havePlanSummary; set => _havePlanSummary = value; }
        public bool HaveRewards { get => _haveRewards; set => _haveRewards = value; }
        /// <summary>
        /// The button flags notify through SetProperty, but RenderUserMenu writes their backing
        /// fields directly during construction, so those initial values raise no notification.
        /// </summary>
        public bool ShowHomePageBtn { get => _showHomePageBtn; set => SetProperty(ref _showHomePageBtn, value); }
        public bool ShowFitnessSearchPageBtn { get => _showFitnessSearchPageBtn; set => SetProperty(ref _showFitnessSearchPageBtn, value); }
        public bool ShowResourceLibraryPageBtn { get => _showResourceLibraryPageBtn; set => SetProperty(ref _showResourceLibraryPageBtn, value); }
        public bool ShowDigitalWorkoutBtn { get => _showDigitalWorkoutBtn; set => SetProperty(ref _showDigitalWorkoutBtn, value); }
        public bool ShowHistoryPageBtn { get => _showHistoryPageBtn; set => SetProperty(ref _showHistoryPageBtn, value); }
        public bool ShowNewsLetterPageBtn { get => _showNewsLetterPageBtn; set => SetProperty(ref _showNewsLetterPageBtn, value); }
        public bool ShowUserProfilePageBtn { get => _showUserProfilePageBtn; set => SetProperty(ref _showUserProfilePageBtn, value); }
        /// <summary>
        /// ShowRewardsMenu, RewardsMenuOpen and MenuItemsEnabled do not notify in their setters;
        /// the methods that change them call RaisePropertyChanged explicitly after writing the
        /// fields.
        /// </summary>
        public bool ShowRewardsMenu { get => _showRewardsMenu; set => _showRewardsMenu = value; }
        public bool RewardsMenuOpen { get => _rewardsMenuOpen; set => _rewardsMenuOpen = value; }
        public bool MenuItemsEnabled { get => _menuItemsEnabled; set => _menuItemsEnabled = value; }
        private IRewardsRequest RewardsRequest { get; set; }
        /// <summary>
        /// Setting this to false through the property publishes MasterDetailClosedEvent, for
        /// example when a binding closes the drawer. Internal code writes _isPresented directly and
        /// so closes the menu without publishing the event.
        /// </summary>
        public bool IsPresented
        {
            get => _isPresented;
            set
            {
                _isPresented = value;

                if (!_isPresented)
                {
                    _eventAggregator?.GetEvent<MasterDetailClosedEvent>().Publish();
                }
            }
        }
        /// <summary>
        /// Holds the page id of the detail page in view; UpdateLastAndCurrentPage and Initialize
        /// keep it mirrored in the store's "CurrentPage" entry.
        /// </summary>
        public string CurrentPage
        {
            get => _currentPage;
            set
            {
                _currentPage = value;
            }
        }
        public string LastPage
        {
            get => _lastPage;
            set => _lastPage = value;
        }

        /// <summary>
        /// Set only when the plan summary is fetched remotely, and kept for the life of the view
        /// model.
        /// </summary>
        private PlanSummaryResponse PlanSummaryResponse { get; set; }
        private RewardsResponse RewardsResponse { get; set; }

        public FitnessMasterDetailPageViewModel(INavigationService navigationService,
            ILoggerFacade logger, IEventAggregator eventAggregator,
            IPageDialogService pageDialogService, IRewardsRequest rewardsRequest,
            IAccountContextService accountContextService, IApplicationStore applicationStore,
            IPropertyStorageRepository propertyStorageRepository, IAccountContext accountContext,
            IActiveSessionService activeSessionService, ISessionHelperService sessionHelperService,
            IImageService imageService, IFileLoggerService fileLoggerService, IAppCenterAnalyticsService analyticService,
            ISessionManagerService sessionManagerService, IVLDSessionManagerService vLDSessionManagerService, INetworkSearchHelper networkSearchHelper,
            ICrossConnectivityHelper crossConnectivityHelper, IIdentityModuleConfig identityModuleConfig, IReviewService reviewService)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _applicationStore = applicationStore;
            _accountContextService = accountContextService;
            _propertyStorageRepository = propertyStorageRepository;
            _accountContext = accountContext;
            _activeSessionService = activeSessionService;
            _sessionHelperService = sessionHelperService;
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticService;
            _sessionManagerService = sessionManagerService;
            _imageService = imageService;
            _vldSessionManagerService = vLDSessionManagerService;
            _reviewService = reviewService;

            _navigateCommand = new Command<string>(OnSelectedItem);
            _rewardsMenuCommand = new Command(OpenRewardsMenu);
            _closeMenuCommand = new Command(CloseMainMenu);

            _networkSearchHelper = networkSearchHelper;
            RewardsRequest = rewardsRequest;
            _crossConnectivityHelper = crossConnectivityHelper;
            _identityModuleConfig = identityModuleConfig;

            // "USER_HOME_PAGE" must already be in the store; the dictionary indexer throws if the
            // key is absent. The store's current page starts as the home page.
            _currentPage = _applicationStore.Properties["USER_HOME_PAGE"].ToString();
            _applicationStore.Properties["CurrentPage"] = _currentPage;

            _isiOS = Device.RuntimePlatform.Equals(Device.iOS);
            // Runs before any binding can observe the fields, which is why it may set the backing
            // fields directly.
            RenderUserMenu();

            // Each handler subscribed here is unsubscribed in Destroy, so the aggregator does not
            // keep calling into a destroyed instance.
            _eventAggregator.GetEvent<NavigationEvent>().Subscribe(OnNavigationEvent);
            _eventAggregator.GetEvent<HamburgerMenuClickEvent>().Subscribe(OnHamburgerMenuClicked);
            _eventAggregator.GetEvent<LogOutEvent>().Subscribe(LogOutDisplayAlert);
            _analyticsService.SetPageName(AnalyticEventProperties.FitnessMasterDetailPage.PageName);
        }

        /// <summary>
        /// The alert texts come from the store. DisplayAlertAsync returns true only when the accept
        /// button is chosen, so declining leaves the user signed in.
        /// </summary>
        private async void LogOutDisplayAlert()
        {
            if (await _pageDialogService.DisplayAlertAsync(_applicationStore.Properties["LOG_OUT_ALERT_TITLE"].ToString(),
                _applicationStore.Properties["LOG_OUT_ALERT_BODY"].ToString(), _applicationStore.Properties["LOG_OUT_ALERT_APPROVE"].ToString(), _applicationStore.Properties["LOG_OUT_ALERT_DECLINE"].ToString()))
            {
                LoggoutExecute();
            }
        }
        /// <summary>
        /// The order matters here. Remaining sessions are awaited in SyncSessions before the VLD
        /// session ends and before SignOutEvent is published, so listeners see the sign-out only
        /// after syncing. The cast to bool throws if "FORCE_ONBOARDING" is missing or not a bool.
        /// </summary>
        private async void LoggoutExecute()
        {
            _fileLoggerService.Info("FitnessMasterDetailPageViewModel.LoggoutExecute - Logging out user");

            if ((bool)_applicationStore.Properties["FORCE_ONBOARDING"])
            {
                // Removing the "hasOnboarding" entry forces onboarding again after sign-out when
                // the store demands it.
                _propertyStorageRepository.Delete(new PropertyStorage { Key = "hasOnboarding" });
            }

            // Clear Application LogoBackground Image
            _imageService.ClearAllCachedLogoImage();

            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.TrackEvent, AnalyticEventProperties.MyAccountPage.SelectedLoggout);

            await _sessionManagerService.SyncSessions();

            // The VLD session is ended only when the stored "hkEnabled" value is the exact string
            // "true". Any other type, an empty string or other casing skips it.
            if (_propertyStorageRepository.Get("hkEnabled").Value is string hk && !string.IsNullOrEmpty(hk) && hk.Equals("true"))
            {
                _vldSessionManagerService.EndVLDSession();
            }
            _reviewService.DeleteUserInfo();

            _eventAggregator.GetEvent<SignOutEvent>().Publish(new SignOutEventArgs());
        }

        /// <summary>
        /// Flips the drawer state whatever the event payload is. Because the field is written
        /// directly, closing through here publishes no MasterDetailClosedEvent.
        /// </summary>
        private void OnHamburgerMenuClicked(bool obj)
        {
            _isPresented = !_isPresented;

            RaisePropertyChanged(nameof(IsPresented));
        }

        /// <summary>
        /// Chooses buttons by exact, case-sensitive match on "BENEFIT_NAME". HasActiveAndFit gives
        /// home, search, history, newsletter and profile plus a rewards check. HasSilverAndFit
        /// gives home, search, resource library, digital workout and profile.
        /// HasActiveAndFitOnDemand gives home, resource library and profile. HasHealthyRoads, any
        /// other value or a missing key falls back to the default menu.
        /// </summary>
        private void RenderUserMenu()
        {
            if (_applicationStore.Properties.ContainsKey("BENEFIT_NAME"))
            {
                _fileLoggerService.Info("Benefit name SET - FitnessMasterDetailPageViewModel.RenderUserMenu rendering non-default menu.");
                string programBenefitsMenuTypeValue = _applicationStore.Properties["BENEFIT_NAME"].ToString();

                if (programBenefitsMenuTypeValue.Equals("HasActiveAndFit"))
                {
                    _fileLoggerService.Info("Benefit name SET and AF - Rendering full menu.");
                    // CheckRewards is async void and is not awaited, so the rewards menu appears
                    // later, when its PropertyChanged is raised.
                    CheckRewards();
                    _showHomePageBtn = true;
                    _showFitnessSearchPageBtn = true;
                    _showHistoryPageBtn = true;
                    _showNewsLetterPageBtn = true;
                    _showUserProfilePageBtn = true;
                }
                else if (programBenefitsMenuTypeValue.Equals("HasHealthyRoads"))
                {
                    RenderDefaultMenu();
                }
                else if (programBenefitsMenuTypeValue.Equals("HasSilverAndFit"))
                {
                    _showHomePageBtn = true;
                    _showFitnessSearchPageBtn = true;
                    _showResourceLibraryPageBtn = true;
                    _showDigitalWorkoutBtn = true;
                    _showUserProfilePageBtn = true;
                }
                else if (programBenefitsMenuTypeValue.Equals("HasActiveAndFitOnDemand"))
                {
                    _showHomePageBtn = true;
                    _showResourceLibraryPageBtn = true;
                    _showUserProfilePageBtn = true;
                }
                else
                {
                    RenderDefaultMenu();
                }
            }
            else
            {
                _fileLoggerService.Warn("Benefit name NOT SET - FitnessMasterDetailPageViewModel.RenderUserMenu rendering default menu.");
                RenderDefaultMenu();
            }
        }

        /// <summary>
        /// Default layout: home, search, history and profile; resource library, digital workout and
        /// newsletter stay hidden.
        /// </summary>
        private void RenderDefaultMenu()
        {
            _showHomePageBtn = true;
            _showFitnessSearchPageBtn = true;
            _showHistoryPageBtn = true;
            _showUserProfilePageBtn = true;
        }
        /// <summary>
        /// The plan-summary result decides ShowRewardsMenu. The rewards check that follows has its
        /// result ignored here, but it fills the "HasRewards" cache entry for later calls.
        /// </summary>
        public async void CheckRewards()
        {
            _showRewardsMenu = await ShouldMemberHavePlanSummaryMenu();
            RaisePropertyChanged(nameof(ShowRewardsMenu));
            await ShouldMemberHaveRewardsMenu();
        }
        public override void Destroy()
        {
            base.Destroy();
            _eventAggregator.GetEvent<NavigationEvent>().Unsubscribe(OnNavigationEvent);
            _eventAggregator.GetEvent<HamburgerMenuClickEvent>().Unsubscribe(OnHamburgerMenuClicked);
            _eventAggregator.GetEvent<LogOutEvent>().Unsubscribe(LogOutDisplayAlert);
        }

        /// <summary>
        /// When "pageId" differs from the stored current page, the stored current page becomes
        /// LastPage, or USER_HOME_PAGE if it is empty, and pageId becomes current. Example: stored
        /// "DashboardPage", pageId "RewardPage" gives LastPage "DashboardPage" and CurrentPage
        /// "RewardPage". When they match, only the field is updated.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("pageId"))
            {
                _currentPage = parameters["pageId"].ToString();
                if (_applicationStore.Properties["CurrentPage"].ToString() != _currentPage)
                {
                    _applicationStore.Properties["LastPage"] = string.IsNullOrEmpty(_applicationStore.Properties["CurrentPage"].ToString()) ?
                        _applicationStore.Properties["USER_HOME_PAGE"].ToString() : _applicationStore.Properties["CurrentPage"].ToString();
                    _lastPage = _applicationStore.Properties["LastPage"].ToString();

                    _applicationStore.Properties["CurrentPage"] = _currentPage;
                }
            }
        }

        /// <summary>
        /// Writes the field directly, so closing here does not publish MasterDetailClosedEvent.
        /// </summary>
        private void CloseMainMenu(object obj)
        {
            _isPresented = false;
            RaisePropertyChanged(nameof(IsPresented));
        }
        /// <summary>
        /// Each call toggles the flags again, opening and closing the submenu. Either check may hit
        /// the remote service if its cache key is still missing.
        /// </summary>
        private async void OpenRewardsMenu(object obj)
        {
            if (await ShouldMemberHavePlanSummaryMenu())
            {
                _havePlanSummary = !_havePlanSummary;
                RaisePropertyChanged(nameof(HavePlanSummary));
                _rewardsMenuOpen = !_rewardsMenuOpen;
                RaisePropertyChanged(nameof(RewardsMenuOpen));
            }
            if (await ShouldMemberHaveRewardsMenu())
            {
                _haveRewards = !_haveRewards;
                RaisePropertyChanged(nameof(HaveRewards));
            }
        }

        /// <summary>
        /// Handles a menu tap. Without connectivity it only shows an alert and leaves the page
        /// tracking and menu state untouched.
        /// </summary>
        private async void OnSelectedItem(string uri)
        {
            // check for internet connectivity.

            if (_crossConnectivityHelper.HasInternetConnectivity())
            {
                _menuItemsEnabled = false;
                RaisePropertyChanged(nameof(MenuItemsEnabled));

                // "HomePage" is a placeholder for the user's home page. With a valid latest
                // session, it redirects to that session's page instead.
                if (uri == "HomePage")
                {
                    uri = _applicationStore.Properties["USER_HOME_PAGE"].ToString();
                    var session = _activeSessionService.GetLatestSession();

                    if (session != null && _sessionHelperService.IsSessionValid(session))
                    {
                        // Already on a session page, so the menu only closes and is re-enabled;
                        // nothing navigates and the page tracking stays unchanged.
                        if (_currentPage.Equals("SessionTimerPage") || _currentPage.Equals("SessionPausedPage"))
                        {
                            _isPresented = false;
                            RaisePropertyChanged(nameof(IsPresented));
                            _menuItemsEnabled = true;
                            RaisePropertyChanged(nameof(MenuItemsEnabled));
                            return;
                        }
                        else
                        {
                            // Example: on "DashboardPage" with a paused valid session, tapping
                            // Home yields "SessionPausedPage"; a running session yields
                            // "SessionTimerPage".
                            uri = _sessionHelperService.IsSessionPaused(session) ? "SessionPausedPage" : "SessionTimerPage";
                        }
                    }
                }

                // When a last page has been recorded, the page being left is the stored current
                // page. Otherwise the home page stands in as the last page.
                if (!string.IsNullOrEmpty(_applicationStore.Properties["LastPage"].ToString()))
                {
                    _lastPage = _applicationStore.Properties["CurrentPage"].ToString();
                }
                else
                {
                    _lastPage = _applicationStore.Properties["USER_HOME_PAGE"].ToString();
                }

                // After this, _currentPage equals the target uri and _lastPage the page being
                // left, in both the fields and the store.
                UpdateLastAndCurrentPage(_lastPage, uri);

                CloseMainMenu(null);

                // Navigation happens only when the target differs from the page being left.
                // Example: current "NetworkSearchPage" and tapping "NetworkSearchPage" sets both
                // to that id and only closes the menu.
                if (!_lastPage.Equals(_currentPage))
                {
                    // Non-modal and not animated; the analytics event is sent only after
                    // navigation completes.
                    await _navigationService.NavigateAsync($"CustomNavigationPage/{uri}",
                null, useModalNavigation: false, false);

                    SendAnalyticEvent(AnalyticEventProperties.EnumAnalyticEvent.TrackEvent,
                        AnalyticEventProperties.CreateProperty(AnalyticEventProperties.FitnessMasterDetailPage.ItemSelectedKey, uri));
                }

                //allow the user to select another menu item
                _menuItemsEnabled = true;
                // The field is re-enabled before renewal, but the notification comes after renewal
                // finishes, so bound items stay disabled until the account context has been
                // renewed.
                _fileLoggerService.Info("FitnessMasterDetailPageViewModel.OnSelectedItem - Selected Page: '{0}', executing RenewAccountContextInfoAsync", uri);
                await RenewAccountContextInfoAsync();

                RaisePropertyChanged(nameof(MenuItemsEnabled));
            }
            else
            {
                // The menu was never disabled on this path, so nothing needs restoring.
                await UnsuccessfulLoginHandler_NoInternetConnection();
                return;
            }
        }

        /// <summary>
        /// The saved network-search token is reset only after the account context renewal
        /// completes.
        /// </summary>
        private async Task RenewAccountContextInfoAsync()
        {
            await _accountContextService.RenewAccountContextAsync();
            _fileLoggerService.Info("FitnessMasterDetailPageViewModel.RenewAccountContextInfoAsync - BENEFIT_NAME key exists: '{0}'", _applicationStore.Properties.ContainsKey("BENEFIT_NAME"));
            _networkSearchHelper.ResetSavedToken();
        }

        /// <summary>
        /// Keeps the fields and the store entries identical, since Initialize and OnSelectedItem
        /// read the page history back from the store.
        /// </summary>
        private void UpdateLastAndCurrentPage(string lastPage, string nextPage)
        {
            _lastPage = lastPage;
            _applicationStore.Properties["LastPage"] = _lastPage;
            _currentPage = nextPage;
            _applicationStore.Properties["CurrentPage"] = _currentPage;
        }

        /// <summary>
        /// The cached string wins when present. Otherwise the plan summary is fetched and cached. A
        /// null response or null Plans compares as false, so it is stored as "false".
        /// </summary>
        private async Task<bool> ShouldMemberHavePlanSummaryMenu()
        {
            if (_applicationStore.Properties.ContainsKey("HasPlanSummary"))
            {
                return _applicationStore.Properties["HasPlanSummary"].ToString() == "true";
            }
            PlanSummaryResponse = await RewardsRequest.GetPlanSummary();
            _applicationStore.Properties["HasPlanSummary"] = PlanSummaryResponse?.Plans?.Count > 0 ? "true" : "false";
            return PlanSummaryResponse?.Plans?.Count > 0;
        }

        /// <summary>
        /// Rewards are only possible with a plan summary, so without one this returns false and
        /// never fetches or caches "HasRewards".
        /// </summary>
        private async Task<bool> ShouldMemberHaveRewardsMenu()
        {
            if (await ShouldMemberHavePlanSummaryMenu())
            {
                if (_applicationStore.Properties.ContainsKey("HasRewards"))
                {
                    return _applicationStore.Properties["HasRewards"].ToString() == "true";
                }
                RewardsResponse = await RewardsRequest.GetRewards();
                // The result is cached so later calls, such as the one from OpenRewardsMenu, skip
                // the remote request.
                _applicationStore.Properties["HasRewards"] = RewardsResponse.HasRewardTag ? "true" : "false";
                return RewardsResponse.HasRewardTag;
            }
            return false;
        }

        /// <summary>
        /// Ignores events without "pageId" and events for the page already shown. The page tracking
        /// is updated before any navigation, so even pages in the default branch are recorded as
        /// current without navigating.
        /// </summary>
        private async void OnNavigationEvent(NativeEventArgs args)
        {
            var navParams = args.Parameters;

            if (navParams is null || !navParams.ContainsKey("pageId")) { return; }

            string navPage = navParams.GetValue<string>("pageId");
            if (navPage.Equals(_currentPage)) { return; }

            UpdateLastAndCurrentPage(_currentPage, navPage);

            switch (navPage)
            {
                case "SessionHomePage":
                case "SessionTimerPage":
                case "SessionHistoryPage":
                case "SessionPausedPage":
                case "NetworkSearchPage":
                case "PlanSummaryPage":
                case "FitnessLoginPage":
                case "RewardPage":
                case "DashboardPage":
                    // Navigation is posted to the main thread and not awaited. The original
                    // parameters are passed on, and the transition animates only on iOS.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        _ = _navigationService.NavigateAsync($"CustomNavigationPage/{navPage}",
                                          navParams,
                                          useModalNavigation: false, _isiOS);
                    });
                    break;

                case "MyAccountPage":
                    // Awaited with no parameters and default options, unlike the pages listed
                    // above.
                    await _navigationService.NavigateAsync("CustomNavigationPage/MyAccountPage");
                    navPage = "MyAccountPage";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Resets the page name before each event. Selection events also get the program name and
        /// the local long date added, and "BENEFIT_NAME" must exist for that step.
        /// </summary>
        private void SendAnalyticEvent(AnalyticEventProperties.EnumAnalyticEvent analyticEvent, Dictionary<string, string> properties)
        {
            _analyticsService.SetPageName(AnalyticEventProperties.FitnessMasterDetailPage.PageName);

            if (properties != null && properties.ContainsKey(AnalyticEventProperties.FitnessMasterDetailPage.ItemSelectedKey))
            {
                properties.Add("Program", _applicationStore.Properties["BENEFIT_NAME"].ToString());
                properties.Add("Date", DateTime.Now.ToLongDateString());
            }
            _analyticsService.SendEvent(analyticEvent, properties);
        }

        #region Alerts
       
        /// <summary>
        /// Single-button alert whose texts come from the store; it returns once the user
        /// acknowledges it.
        /// </summary>
        async Task UnsuccessfulLoginHandler_NoInternetConnection()
        {
            await _pageDialogService.DisplayAlertAsync(_applicationStore.Properties["NO_INTERNET_ALERT_TITLE"].ToString(),
                                                       _applicationStore.Properties["NO_INTERNET_ALERT_BODY"].ToString(),
                                                       _applicationStore.Properties["NO_INTERNET_ALERT_ACKNOWKLEGEMENT"].ToString());
        }
        #endregion
    }
}
