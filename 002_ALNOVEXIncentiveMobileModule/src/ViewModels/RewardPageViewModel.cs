/*
 * Drives a web view page showing rewards, the same way the plan summary view model does, except
 * that there is no Initialize. Each OnNavigatedTo compares the account's access token with the one
 * last loaded. When they differ, it raises the loader flag, rebuilds the startup script with the
 * token and reads the page URL from the application store. Web view events arrive through commands
 * that are created lazily and cached.
 */
using ALNOVEX.Incentive.Mobile.Module.Services;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Events;
using ALNOVEX.Mobile.Mvvm;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System.Windows.Input;
using System.Threading;
using Xamarin.Forms;
using Xam.Plugin.WebView.Abstractions;
using Xam.Plugin.WebView.Abstractions.Delegates;

namespace ALNOVEX.Incentive.Mobile.Module.ViewModels
{
    public class RewardPageViewModel : ViewModelBase
    {
        /// <summary>
        /// The braces are doubled for string.Format. {0} receives the token as a quoted JavaScript
        /// string, and REWARD_PAGE.start runs only if the page defines REWARD_PAGE.
        /// </summary>
        private const string ON_LOADED_SCRIPT_TEMPLATE = @"if(typeof REWARD_PAGE != 'undefined') {{
            var $$apiToken = '{0}';
            REWARD_PAGE.start();
        }}";

        private readonly IIncentiveApiService _incentiveApiService;

        private string _sourceUrl;
        public string SourceUrl
        {
            get { return _sourceUrl; }
            set { SetProperty(ref _sourceUrl, value); }
        }

        private string _scriptSource;
        public string ScriptSource
        {
            get { return _scriptSource; }
            set { SetProperty(ref _scriptSource, value); }
        }

        /// <summary>
        /// Starts empty, so the first navigation reloads whenever the account token is non-empty.
        /// For example, a first visit with token "abc" loads the page; returning with "abc" keeps
        /// it as it is.
        /// </summary>
        private string CurrentAccessToken { get; set; } = string.Empty;

        private readonly IApplicationStore _applicationStore;
        private readonly IAccountContext _accountContext;

        public RewardPageViewModel(
            INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IAccountContext accountContext,
            IApplicationStore applicationStore) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _applicationStore = applicationStore;
            _accountContext = accountContext;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The script and URL are reset only when the token has changed. Returning with the
            // same token keeps the loaded page, so the loader shows only for a reload.
            if (!CurrentAccessToken.Equals(_accountContext.AccessToken))
            {
                IsNavigating = true;
                ScriptSource = string.Format(ON_LOADED_SCRIPT_TEMPLATE, _accountContext.AccessToken);
                // Requires REWARDPAGE_SOURCE_URL to be present in the application store before
                // this page is shown.
                SourceUrl = _applicationStore.Properties["REWARDPAGE_SOURCE_URL"].ToString();
                // Updated after the script and URL are set, so the next visit with the same token
                // leaves the loaded page untouched.
                CurrentAccessToken = _accountContext.AccessToken;
            }
        }
        private ICommand _navigationStartedCommand;
        /// <summary>
        /// Cached after the first read. Its handler does nothing with the decision handler it
        /// receives.
        /// </summary>
        public ICommand NavigationStartedCommand => _navigationStartedCommand ??
            (_navigationStartedCommand = new DelegateCommand<DecisionHandlerDelegate>(decisionHandler =>
            {

            }));

        private ICommand _handlePageNavEventCommand;
        public ICommand HandlePageNavEventCommand => _handlePageNavEventCommand ??
            (_handlePageNavEventCommand = new DelegateCommand<PageNavigationEventArg>(
                (x) =>
                {
                    // Only logs the page name and event name at debug level.
                    _logger.Log($"{x.PageName} - {x.EventName}", Category.Debug, Priority.High);

                }));

        private bool _isNavigating;
        public bool IsNavigating
        {
            get { return _isNavigating; }
            set { SetProperty(ref _isNavigating, value); }
        }

        private ICommand _hideNativeLoaderCommand;
        public ICommand HideNativeLoaderCommand => _hideNativeLoaderCommand ??
            (_hideNativeLoaderCommand = new DelegateCommand<string>(
                (x) =>
                {
                    // The 200 ms sleep happens on a pool thread, and clearing IsNavigating is
                    // posted back to the main thread where bindings update.
                    ThreadPool.QueueUserWorkItem((y) =>
                    {
                        Thread.Sleep(200);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IsNavigating = false;
                        });
                    });
                }));
    }
}
