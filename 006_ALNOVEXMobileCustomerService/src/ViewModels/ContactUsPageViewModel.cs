/*
 * Drives a web-view contact page. On each arrival it builds a startup script that carries the
 * account's access token, and a fresh source URL read from the application store, and exposes both
 * as bindable properties. Initialize raises the IsNavigating flag before the page loads, and
 * HideNativeLoaderCommand lowers it shortly after that command runs. NavigationStartedCommand
 * checks each URL the web view is about to open, cancels navigation to the portal root or landing
 * page and pops this page instead. NavigationErrorCommand sends negative error codes to a refresh
 * page.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using ALNOVEX.Mobile.CustomerService.Resources;
using ALNOVEX.Mobile.CustomerService.Views;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileTemplate.CustomPages;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Xam.Plugin.WebView.Abstractions.Delegates;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace ALNOVEX.Mobile.CustomerService.ViewModels
{
    public class ContactUsPageViewModel : BaseTemplateViewModel, INavigationAware, IInitialize
    {
        private readonly IAccountContext _accountContext;
        private readonly IApplicationStore _applicationStore;
        private readonly IEmbeddedResourceService _embeddedResourceService;
        private readonly INavigationService _navigationService;
        public string Title
        {
            get => _title;
            set
            {
                // Ordinal comparison skips SetProperty only on an exact match, so a change in
                // letter case still counts as a new title.
                if (string.Equals(_title, value, StringComparison.Ordinal)) return;
                SetProperty(ref _title, value);
            }
        }

        public string SourceUrl
        {
            get => _sourceUrl;
            set
            {
                if (string.Equals(_sourceUrl, value, StringComparison.Ordinal)) return;
                SetProperty(ref _sourceUrl, value);
            }
        }

        public string OnContentLoadedScript
        {
            get => _onContentLoadedScript;
            set
            {
                if (string.Equals(_onContentLoadedScript, value, StringComparison.Ordinal)) return;
                SetProperty(ref _onContentLoadedScript, value);
            }
        }

        public bool IsNavigating
        {
            get { return _isNavigating; }
            set
            {
                // Unlike the string properties, this one raises its change notification by hand,
                // and the early return keeps repeated equal sets from notifying bindings again.
                if(_isNavigating == value) return;
                _isNavigating = value;
                RaisePropertyChanged(nameof(IsNavigating));
            }
        }

        public ContactUsPageViewModel(INavigationService navigationService, ILoggerFacade logger, IEventAggregator eventAggregator, 
            IPageDialogService pageDialogService, IApplicationStore applicationStore, IAccountContext accountContext, IEmbeddedResourceService embeddedResourceService) 
            : base(eventAggregator, navigationService)
        {
            Title = AppResources.ContactUsPageBaseTitle;
            _navigationService = navigationService;
            _accountContext = accountContext;
            _applicationStore = applicationStore;
            _embeddedResourceService = embeddedResourceService;
        }

        /// <summary>
        /// Runs on every arrival at the page, so the token and URL are rebuilt each time and
        /// reflect any login or logout since the last visit.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            var javascriptParams = new System.Collections.Generic.Dictionary<string, string>();

            // A missing or empty token still adds the ACCESS_TOKEN key, with an empty value, so
            // the parameter set passed to the script builder has the same keys either way.
            if (!string.IsNullOrEmpty(_accountContext.AccessToken))
            {
                javascriptParams.Add("ACCESS_TOKEN", _accountContext.AccessToken);
            } else
            {
                javascriptParams.Add("ACCESS_TOKEN", string.Empty);
            }

            OnContentLoadedScript = _embeddedResourceService.GetJavascriptPage<ContactUsPage>(javascriptParams, "##");

            // Appending the current tick count makes the URL differ on every call. Because the
            // setter ignores equal values, this still produces a change notification and a
            // distinct address when the stored base URL has not changed.
            SourceUrl = $"{ _applicationStore.Properties["CONTACTUS_SOURCE_URL"] }?ticks={DateTime.Now.Ticks}";
        }

        public ICommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(BackHandler));

        /// <summary>
        /// Pops this page off the navigation stack.
        /// </summary>
        private async void BackHandler()
        {
            await _navigationService.GoBackAsync();
        }

        public ICommand NavigationStartedCommand => _navigationStartedCommand ?? (_navigationStartedCommand = new DelegateCommand<DecisionHandlerDelegate>(NavigationStartedHandler));
        private async void NavigationStartedHandler(DecisionHandlerDelegate e)
        {
            // Matches http or https, then a three-letter lowercase host prefix on the portal
            // domain, then a path of exactly / or /landingpage. A path such as /landingpage/x does
            // not match and is allowed to load.
            var regexResult =
                System.Text.RegularExpressions.Regex.IsMatch(e.Uri,
                    "^https{0,1}://[a-z]{3}\\.sample-portal\\.example(\\/|\\/landingpage)$");
            if (regexResult)
            {
                // Cancel is set before the first await, so it is already in place when this async
                // void handler returns to the web view. The landing page is therefore not loaded
                // while this page is being popped.
                e.Cancel = regexResult;

                await _navigationService.GoBackAsync();
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void Initialize(INavigationParameters parameters)
        {
            // Raised before the first load so the native loader shows until
            // HideNativeLoaderCommand clears it.
            IsNavigating = true;
        }

        public ICommand HideNativeLoaderCommand => _hideNativeLoaderCommand ?? (_hideNativeLoaderCommand = new DelegateCommand<string>(x =>
        {
            // The command's string argument is ignored. The 200 ms wait runs on a pool thread so
            // the UI thread is not blocked, and the flag is then cleared on the main thread
            // because bound UI reacts to its change notification.
            ThreadPool.QueueUserWorkItem(y =>
            {
                Thread.Sleep(200);
                Device.BeginInvokeOnMainThread(() => IsNavigating = false);
            });
        }));

        public ICommand NavigationErrorCommand => _navigationErrorCommand ?? (_navigationErrorCommand = new DelegateCommand<int?>(async x =>
        {
            if (x.HasValue)
            {
                // Only negative codes open RefreshPage; null, zero and positive values do nothing.
                if (x < 0)
                {
                    await _navigationService.NavigateAsync("RefreshPage");
                }
            }
        }));
        private string _title;
        private string _sourceUrl;
        private string _onContentLoadedScript;
        private bool _isNavigating;
        private ICommand _backCommand;
        private ICommand _navigationStartedCommand;
        private ICommand _hideNativeLoaderCommand;
        private ICommand _navigationErrorCommand;

    }
}
