/*
 * Drives the terms page, which shows either a pending user agreement or the general EULA text in a
 * web view. Initialize raises IsNavigating. OnNavigatedTo then decides from the "Eula" parameter
 * and the access token which agreement applies and calls SetEULAContentAsync, which sets the left
 * button layout, loads the content and clears IsNavigating. A pending agreement can be accepted
 * through AcceptCommand or through a UserAgreementEvent from the pub/sub page. Accepting saves the
 * agreement and then navigates on. Links clicked inside the web view are sent to in-app pages, to
 * the device, or to the mail client.
 */
using ALNOVEX.Mobile.Common.Services.Models.Events;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.CustomerService.Models;
using ALNOVEX.Mobile.CustomerService.Models.Configuration;
using ALNOVEX.Mobile.CustomerService.Services;
using ALNOVEX.Mobile.Events;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Input;
using ALNOVEX.Mobile.CustomerService.Resources;
using ALNOVEX.MobileTemplate.CustomPages;
using Xamarin.Forms;
using Xam.Plugin.WebView.Abstractions;
using Xam.Plugin.WebView.Abstractions.Delegates;
using DecisionHandlerDelegate = Xam.Plugin.WebView.Abstractions.Delegates.DecisionHandlerDelegate;

namespace ALNOVEX.Mobile.CustomerService.ViewModels
{
    /// <summary>
    /// The navigation interfaces supply the Initialize, OnNavigatedTo and OnNavigatedFrom hooks;
    /// IReloadBindingContext supplies ReloadBindingContext for forced reloads.
    /// </summary>
    public class TermsPageViewModel: BaseTemplateViewModel, INavigationAware, IReloadBindingContext, IInitialize
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly INavigationService _navigationService;
        private readonly IApplicationStore _applicationStore;
        private readonly IAccountContext _accountContext;
        private readonly IContentCustomizationService _contentCustomizationService;
        private readonly IUserAgreementService _userAgreementService;


        private readonly ILoggerFacade _logger;
        private readonly IPageDialogService _pageDialogService;
        private readonly ITermAndConditionAppResource _termAndConditionAppResource;


        /// <summary>
        /// When true, accept, decline and privacy-link taps all go to TermsPlaceHolderPage instead
        /// of their usual targets.
        /// </summary>
        private readonly bool _usePlaceHolder;
        private readonly string _acceptNavigationPath;

        /// <summary>
        /// Non-null while an agreement passed in as "Eula" is being shown; a successful accept or a
        /// change of access token clears it.
        /// </summary>
        private UserAgreementDto _currentUserAgreement;

        private UserAgreementDto CurrentUserAgreement
        {
            get => _currentUserAgreement;
            set
            {
                if (Equals(_currentUserAgreement, value)) return;

                _currentUserAgreement = value;
                OnPropertyChanged(nameof(CurrentUserAgreement));
            }
        }

        private string _currentIdToken;

        /// <summary>
        /// Access token that was current when the agreement arrived; OnNavigatedTo compares against
        /// it to drop an agreement from another sign-in.
        /// </summary>
        private string CurrentIdToken
        {
            get => _currentIdToken;
            set
            {
                if (string.Equals(_currentIdToken, value)) return;

                _currentIdToken = value;
                OnPropertyChanged(nameof(CurrentIdToken));
            }
        }

        private bool _hideHeader;

        /// <summary>
        /// The constructor sets the backing field directly, so the configured start value raises no
        /// change notification.
        /// </summary>
        public bool HideHeader
        {
            get => _hideHeader;
            set
            {
                if (_hideHeader == value) return;
                SetProperty(ref _hideHeader, value);
            }
        }

        private bool _isNavigating;

        /// <summary>
        /// Busy flag for the loader: Initialize sets it, and content loading or the error command
        /// clears it.
        /// </summary>
        public bool IsNavigating
        {
            get => _isNavigating;
            set
            {
                if (_isNavigating == value) return;

                _isNavigating = value;
                RaisePropertyChanged(nameof(IsNavigating));
            }
        }

        private string _title;

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value)) return;
                SetProperty(ref _title, value);
            }
        }


        private ICommand _navigationStartedCommand;

        /// <summary>
        /// Bound to the web view's navigation-start hook; created on first use.
        /// </summary>
        public ICommand NavigationStartedCommand =>
            _navigationStartedCommand ?? (_navigationStartedCommand = new DelegateCommand<DecisionHandlerDelegate>(NavigationStartedHandler));

        private bool _hasNotAccepted;

        /// <summary>
        /// True only while an agreement that is not yet agreed is displayed; this switches the page
        /// into decline mode.
        /// </summary>
        public bool HasNotAccepted
        {
            get => _hasNotAccepted;
            set
            {
                if (_hasNotAccepted == value) return;

                SetProperty(ref _hasNotAccepted, value);
            }
        }

        private string _eulaHtmlContent;

        /// <summary>
        /// Also serves as an "already loaded" marker: SetEULAContentAsync skips the service call
        /// when this is non-empty and no agreement is pending.
        /// </summary>
        public string EulaHtmlContent
        {
            get => _eulaHtmlContent;

            set
            {
                if (string.Equals(_eulaHtmlContent, value)) return;
                SetProperty(ref _eulaHtmlContent, value);
            }
        }

        private string _leftButtonImageSource;

        public string LeftButtonImageSource
        {
            get => _leftButtonImageSource;
            set
            {
                if (string.Equals(_leftButtonImageSource, value)) return;

                SetProperty(ref _leftButtonImageSource, value);
            }
        }

        private string _leftButtonText;

        public string LeftButtonText
        {
            get => _leftButtonText;
            set
            {
                if (string.Equals(_leftButtonText, value)) return;

                SetProperty(ref _leftButtonText, value);
            }
        }

        private bool _canAccept;

        /// <summary>
        /// Private because it only gates AcceptCommand. The setter reads AcceptCommand, which
        /// creates it if needed, and raises CanExecuteChanged so the Accept button's enabled state
        /// follows this value.
        /// </summary>
        private bool CanAccept
        {
            get => _canAccept;
            set
            {
                if (_canAccept == value) return;

                SetProperty(ref _canAccept, value);
                (AcceptCommand as DelegateCommand)?.RaiseCanExecuteChanged();
                OnPropertyChanged(nameof(AcceptCommand));
            }
        }

        private Thickness _leftButtonMargin;

        public Thickness LeftButtonMargin
        {
            get => _leftButtonMargin;
            set
            {
                if (_leftButtonMargin == value) return;
                SetProperty(ref _leftButtonMargin, value);
            }
        }

        private LayoutOptions _leftButtonVerticalOptions;

        public LayoutOptions LeftButtonVerticalOptions
        {
            get => _leftButtonVerticalOptions;
            set
            {
                if (EqualityComparer<LayoutOptions>.Default.Equals(_leftButtonVerticalOptions, value)) return;
                SetProperty(ref _leftButtonVerticalOptions, value);
            }
        }

        private LayoutOptions _leftButtonHorizontalOptions;

        public LayoutOptions LeftButtonHorizontalOptions
        {
            get => _leftButtonHorizontalOptions;
            set
            {
                if (EqualityComparer<LayoutOptions>.Default.Equals(_leftButtonHorizontalOptions, value)) return;
                SetProperty(ref _leftButtonHorizontalOptions, value);
            }
        }

        private double _leftButtonWidthRequest;

        public double LeftButtonWidthRequest
        {
            get => _leftButtonWidthRequest;
            set
            {
                if (_leftButtonWidthRequest == value) return;
                SetProperty(ref _leftButtonWidthRequest, value);
            }
        }

        private double _leftButtonHeightRequest;

        public double LeftButtonHeightRequest
        {
            get => _leftButtonHeightRequest;
            set
            {
                if (_leftButtonHeightRequest == value) return;
                SetProperty(ref _leftButtonHeightRequest, value);
            }
        }

        private string _loaderBackgroundColor;

        public string LoaderBackgroundColor
        {
            get => _loaderBackgroundColor;
            set
            {
                if (string.Equals(_loaderBackgroundColor, value)) return;
                SetProperty(ref _loaderBackgroundColor, value);
            }
        }

        /// <summary>
        /// Passes a null content customization service on to the full constructor, so loaded
        /// content is used without customization.
        /// </summary>
        public TermsPageViewModel(
            IUserAgreementService userAgreementService,
            INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IApplicationStore applicationStore,
            IAccountContext accountContext,
            ITermAndConditionAppResource termsAndConditionsAppResource) : this(userAgreementService, navigationService, logger, eventAggregator, pageDialogService, applicationStore, accountContext, termsAndConditionsAppResource, null)
        {
        }

        public TermsPageViewModel(
            IUserAgreementService userAgreementService,
            INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IApplicationStore applicationStore,
            IAccountContext accountContext,
            ITermAndConditionAppResource termAndConditionsAppResource,
            IContentCustomizationService contentCustomizationService) : base(eventAggregator, navigationService)
        {
            _termAndConditionAppResource = termAndConditionsAppResource;
            _pageDialogService = pageDialogService;
            _logger = logger;
            _contentCustomizationService = contentCustomizationService;
            _eventAggregator = eventAggregator;
            _navigationService = navigationService;
            _applicationStore = applicationStore;
            _accountContext = accountContext;

            // A missing key means false; if the key is present, its value must be a boxed bool for
            // the cast to succeed.
            _usePlaceHolder = _applicationStore.Properties.ContainsKey("TERMS_USE_PLACEHOLDER") &&
                              (bool)_applicationStore.Properties["TERMS_USE_PLACEHOLDER"];

            _userAgreementService = userAgreementService;


            _hideHeader = _applicationStore.Properties.ContainsKey("TERMS_HIDE_HEADER") &&
                          (bool)_applicationStore.Properties["TERMS_HIDE_HEADER"];


            // Falls back to the landing page path when the key is missing or its value is null.
            _acceptNavigationPath =
                _applicationStore.Properties.ContainsKey("TERMS_PAGE_ACCEPT_NAVIGATE_PATH") &&
                _applicationStore.Properties["TERMS_PAGE_ACCEPT_NAVIGATE_PATH"] != null
                    ? _applicationStore.Properties["TERMS_PAGE_ACCEPT_NAVIGATE_PATH"].ToString()
                    : "/AnimatedNavigationPage/LandingPage";


            Title = _applicationStore.Properties.ContainsKey("TERMS_PAGE_TITLE") &&
                    _applicationStore.Properties["TERMS_PAGE_TITLE"] != null
                ? _applicationStore.Properties["TERMS_PAGE_TITLE"].ToString()
                : AppResources.TermsTitle;



            // The page starts with the back layout; SetEULAContentAsync swaps in DeclineCommand
            // when an unagreed agreement is shown.
            LeftButtonCommand = BackCommand;

            // Accept and decline from the pub/sub page arrive here; UserAgreementEventHandler
            // ignores them unless an agreement is pending.
            _eventAggregator.GetEvent<UserAgreementEvent>().Subscribe(UserAgreementEventHandler);

            LoaderBackgroundColor = _applicationStore.Properties.ContainsKey("WEB_LOADER_BACKGROUND_COLOR")
                ? _applicationStore.Properties["WEB_LOADER_BACKGROUND_COLOR"].ToString()
                : "#FFFFFF";



        }

        /// <summary>
        /// Runs in two stages: it sets the left button for decline or back mode, then picks the
        /// content source. A pending agreement supplies its own content. With no agreement and no
        /// loaded content, the EULA is fetched from the service. With no agreement and content
        /// already loaded, it only clears IsNavigating.
        /// </summary>
        private async Task SetEULAContentAsync()
        {
            // Decline mode shows an 88 by 44 centered text button. Back mode shows a 56 by 56
            // filling image button with zero margin.
            if (CurrentUserAgreement != null && !CurrentUserAgreement.Agreed)
            {
                HasNotAccepted = true;
                LeftButtonCommand = DeclineCommand;
                LeftButtonImageSource = null;
                LeftButtonText = "Decline";
                LeftButtonVerticalOptions = LayoutOptions.Center;
                LeftButtonWidthRequest = 88;
                LeftButtonHeightRequest = 44;
            }
            else
            {
                HasNotAccepted = false;
                LeftButtonCommand = BackCommand;
                LeftButtonImageSource = "back.png";
                LeftButtonText = null;
                LeftButtonWidthRequest = 56;
                LeftButtonHeightRequest = 56;
                LeftButtonVerticalOptions = LayoutOptions.FillAndExpand;
                LeftButtonMargin = new Thickness(0, 0, 0, 0);
            }

            string content = string.Empty;

            if (CurrentUserAgreement != null)
            {
                content = CurrentUserAgreement.Content;
            }
            else if (string.IsNullOrEmpty(EulaHtmlContent))
            {
                try
                {
                    content = await _userAgreementService.GetEULAContentAsync();
                }
                catch (Exception ex)
                {
                    _logger.Log(ex.Message, Category.Exception, Priority.High);
                    // Passing -1 makes the error command clear IsNavigating and go to RefreshPage;
                    // the return leaves the old content unchanged.
                    _navigationErrorCommand.Execute((int)-1);
                    return;
                }
            }
            else
            {
                IsNavigating = false;
                return;
            }

            // The absolute form still contains "/PrivacyStatementPage", so
            // NavigationStartedHandler catches taps on this link and sends them to the in-app
            // page.
            content = content.Replace("/CustomerService/PrivacyStatementPage",
                "https://www.portal.example/CustomerService/PrivacyStatementPage");

            // Customization applies only when the nine-argument constructor received a service.
            if (_contentCustomizationService != null)
            {
                content = _contentCustomizationService.Customize(content);
            }

            // Content is set before IsNavigating is cleared, so the loader hides only after the
            // web view has something to show.
            EulaHtmlContent = content;
            IsNavigating = false;
        }

        /// <summary>
        /// Without a pending agreement the event is ignored; after a successful accept clears the
        /// agreement, repeated events do nothing.
        /// </summary>
        private void UserAgreementEventHandler(UserAgreementEventArgs args)
        {
            if (CurrentUserAgreement != null)
            {
                if (args.Accepted) AcceptHandler();
                else DeclineHandler();
            }
        }

        /// <summary>
        /// Handles three cases. A "Eula" parameter of the right type becomes the current agreement
        /// and records the current token. A missing or changed access token drops any stale
        /// agreement. Otherwise the existing state is kept, for example when returning from the
        /// privacy page. The left button is then reset to back mode before SetEULAContentAsync
        /// applies decline mode if needed.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {

            if (parameters != null && parameters.ContainsKey("Eula") && parameters["Eula"] is UserAgreementDto)
            {
                CurrentUserAgreement = parameters["Eula"] as UserAgreementDto;
                CurrentIdToken = _accountContext.AccessToken;
                // Accept is enabled only for an agreement not yet agreed; an already agreed one is
                // shown read-only.
                CanAccept = !CurrentUserAgreement.Agreed;
            }
            else if (string.IsNullOrEmpty(_accountContext.AccessToken) || !_accountContext.AccessToken.Equals(CurrentIdToken))
            {
                CurrentUserAgreement = null;
                CurrentIdToken = string.Empty;
                CanAccept = false;
            }

            HasNotAccepted = false;
            LeftButtonCommand = BackCommand;
            LeftButtonImageSource = "back.png";
            LeftButtonText = null;
            LeftButtonWidthRequest = 56;
            LeftButtonHeightRequest = 56;
            LeftButtonVerticalOptions = LayoutOptions.FillAndExpand;
            LeftButtonMargin = new Thickness(0);

            await SetEULAContentAsync();
        }



        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }


        /// <summary>
        /// Logs page name and event name at Debug level for each page navigation event the view
        /// sends.
        /// </summary>
        public ICommand HandlePageNavEventCommand =>
            _handlePageNavEventCommand ?? (_handlePageNavEventCommand =
                new DelegateCommand<PageNavigationEventArg>(x =>
                {
                    _logger.Log($"{x.PageName} - {x.EventName}",Category.Debug,Priority.High);
                }));

        private ICommand _handlePageNavEventCommand;

        private ICommand _leftButtonCommand;

        /// <summary>
        /// Switches between BackCommand and DeclineCommand; the equality check avoids a change
        /// notification when the same command is set again.
        /// </summary>
        public ICommand LeftButtonCommand
        {
            get => _leftButtonCommand;
            set
            {
                if (Equals(_leftButtonCommand, value)) return;
                SetProperty(ref _leftButtonCommand, value);
            }
        }

        private ICommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(BackHandler));
        private ICommand _backCommand;

        private async void BackHandler()
        {
            await _navigationService.GoBackAsync();
        }

        private ICommand DeclineCommand => _declineCommand ?? (_declineCommand = new DelegateCommand(DeclineHandler));

        private ICommand _declineCommand;

        /// <summary>
        /// Declining does not update the agreement. The user is either sent to the placeholder page
        /// or signed out through SignOutEvent.
        /// </summary>
        private async void DeclineHandler()
        {
           
            if (_usePlaceHolder)
            {
                await _navigationService.NavigateAsync(new Uri("TermsPlaceHolderPage", UriKind.Relative));
            }
            else
            {
                _eventAggregator.GetEvent<SignOutEvent>().Publish(new SignOutEventArgs());
            }
        }

        private ICommand _navigationErrorCommand;

        /// <summary>
        /// A negative code clears the busy flag and navigates to RefreshPage; null or a
        /// non-negative value only clears the flag. For example, -1 from a failed EULA fetch leads
        /// to RefreshPage.
        /// </summary>
        public ICommand NavigationErrorCommand => _navigationErrorCommand ?? (_navigationErrorCommand
                                                      = new DelegateCommand<int?>(async x =>
                                                      {
                                                          if (x != null)
                                                          {
                                                              if ((int?)x < 0)
                                                              {
                                                                  IsNavigating = false;
                                                                  await _navigationService.NavigateAsync("RefreshPage");

                                                              }
                                                          }

                                                          IsNavigating = false;
                                                      }));

        private ICommand _acceptComand;

        public ICommand AcceptCommand => _acceptComand ?? (_acceptComand =
                                             new DelegateCommand(AcceptHandler, () => CanAccept));

        /// <summary>
        /// Expects CurrentUserAgreement to be set. AcceptCommand is enabled only after an agreement
        /// arrives, and the event handler checks it for null. Accept is disabled first to block
        /// double taps, and Agreed is set before the request is built so the saved agreement
        /// carries it.
        /// </summary>
        public async void AcceptHandler()
        {
            CanAccept = false;
            CurrentUserAgreement.Agreed = true;
            var request =
                new PutUserAgreementRequest()
                {
                    UserAgreement = CurrentUserAgreement,
                    UserAgreementId = CurrentUserAgreement.Id
                };

            try
            {
                await _userAgreementService.UpdateUserAgreementAsync(request,_accountContext);
                // Clearing the agreement before navigating makes UserAgreementEventHandler ignore
                // any later events for it.
                CurrentUserAgreement = null;
                if (_usePlaceHolder)
                {
                    await _navigationService.NavigateAsync(new Uri("TermsPlaceHolderPage", UriKind.Relative));
                }
                else if (!string.IsNullOrEmpty(_acceptNavigationPath))
                {
                    await _navigationService.NavigateAsync(_acceptNavigationPath);
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.Message, Category.Exception, Priority.High);
                await _pageDialogService.DisplayAlertAsync(
                    _termAndConditionAppResource.Popup_No_Internet_Connection_Title,
                    _termAndConditionAppResource.Popup_No_Internet_Connection_Message,
                    _termAndConditionAppResource.Popup_No_Internet_Connection_Button);
                // After a failed save the popup is shown and Accept is enabled again so the user
                // can retry.
                CanAccept = true;
            }
        }



        /// <summary>
        /// Privacy-page links are cancelled in the web view and handled in-app on the main thread.
        /// If the page before the current one is already PrivacyStatementPage, it goes back instead
        /// of stacking a second copy. For example, "/Nav/PrivacyStatementPage/TermsPage" splits
        /// into four segments whose second-to-last is PrivacyStatementPage, so GoBackAsync runs.
        /// </summary>
        private void NavigationStartedHandler(DecisionHandlerDelegate e)
        {
            if (e.Uri.Contains("/PrivacyStatementPage"))
            {
                e.Cancel = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (_usePlaceHolder)
                    {
                        await _navigationService.NavigateAsync(new Uri("TermsPlaceHolderPage", UriKind.Relative));
                    }
                    else
                    {
                        var uriSegments = _navigationService.GetNavigationUriPath().Split('/');
                        if (uriSegments.Length > 2
                            && uriSegments[uriSegments.Length - 2].Equals("PrivacyStatementPage"))
                        {
                            await _navigationService.GoBackAsync();
                        }
                        else
                        {
                            await _navigationService.NavigateAsync("PrivacyStatementPage");
                        }

                    }
                });

                return;
            }

            // Other http and https links are marked for the device to handle. mailto links are
            // cancelled and opened with Device.OpenUri. Any other scheme loads in the web view
            // unchanged.
            if (e.Uri.StartsWith("http"))
            {
                e.OffloadOntoDevice = true;
            }
            else if (e.Uri.StartsWith("mailto"))
            {
                e.Cancel = true;
                Device.OpenUri(new Uri(e.Uri));
            }
        }

        /// <summary>
        /// Clearing the content first forces SetEULAContentAsync down the service-fetch path when
        /// no agreement is pending.
        /// </summary>
        public async void ReloadBindingContext()
        {
            EulaHtmlContent = null;
            await SetEULAContentAsync();
        }

        /// <summary>
        /// Raises the busy flag before OnNavigatedTo starts loading; SetEULAContentAsync or the
        /// error command clears it.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {

            IsNavigating = true;
        }
    }
}
