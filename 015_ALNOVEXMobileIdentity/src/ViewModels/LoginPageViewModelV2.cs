/*
 * Runs a username-and-password sign-in screen. A tap on the login command, or a PerformLoginEvent
 * received while the page is shown, runs onLoginTapped. onLoginTapped checks that both fields are
 * filled, may show a loading mask, and calls the auth service. It then passes the LoginResult to
 * HandleLoginStatus, which turns each status into a navigation or an alert, using texts and
 * navigation keys from the module configuration. The token taken when subscribing in OnAppearing
 * is released in OnDisappearing, which also clears the password. Subclasses change the behaviour
 * through the protected virtual handlers.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.MobileIdentity.Enums;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Models.Enums;
using ALNOVEX.MobileIdentity.Models.Events;
using ALNOVEX.MobileIdentity.Models.Service.Auth;
using ALNOVEX.MobileIdentity.Services.Interfaces;
using Acr.UserDialogs;
using Plugin.Fingerprint.Abstractions;
using Plugin.Messaging;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ALNOVEX.MobileIdentity.ViewModels
{
    /// <summary>
    /// Sign-in with username and password. Apps subclass it and override the handlers they need;
    /// the Return key in the password box signs in through PerformLoginEvent while the page is shown.
    /// </summary>
    public class LoginPageViewModelV2 : ViewModelBase
    {
        /// <summary>
        /// These four fields are protected, unlike the private ones below, so subclasses that
        /// override the handlers can use the store, configuration, dialogs and auth service.
        /// </summary>
        protected IApplicationStore _applicationStore;
        protected IIdentityModuleConfig _config;
        protected IUserDialogs _userDialogs;
        protected IAuthService _authService;
        private readonly IFingerprint _fingerprintService;
        private readonly IMessaging _messagingService;
        private readonly IDeviceInfoService _deviceInfoService;
        private readonly IUserService _identityUserService;
        private readonly ILogger _errorLogger;
        /// <summary>
        /// Holds the token from the subscription made in OnAppearing. OnDisappearing hands it back
        /// to Unsubscribe, so the handler stops running once the page is hidden.
        /// </summary>
        private SubscriptionToken _performLoginToken;

        private string _username;
        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value);
        }

        private string _password;
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        /// <summary>
        /// Bound to the login button. PerformLoginEventHandler also executes it, so both ways of
        /// signing in run through onLoginTapped.
        /// </summary>
        public ICommand LoginTappedCommand { get; }

        public ICommand RegisterCommand { get; }

        public ICommand PrivacyPageTappedCommand { get; }

        public ICommand TermsPageTappedCommand { get; }

        public LoginPageViewModelV2(INavigationService navigationService,
            ILoggerFacade loggerFacade,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IAuthService authService,
            IFingerprint fingerprintService,
            IApplicationStore applicationStore,
            IMessaging messagingService,
            IDeviceInfoService deviceInfoService,
            IIdentityModuleConfig config,
            IUserDialogs userDialogs,
            IUserService userService,
            ILogger logger) : base(navigationService, loggerFacade, eventAggregator, pageDialogService)
        {
            _authService = authService;
            _fingerprintService = fingerprintService;
            _applicationStore = applicationStore;
            _messagingService = messagingService;
            _deviceInfoService = deviceInfoService;
            _config = config;
            _userDialogs = userDialogs;
            _identityUserService = userService;
            _errorLogger = logger;

            // The commands are created once and have only getters, so bindings made when the page
            // is built stay valid.
            LoginTappedCommand = new DelegateCommand(onLoginTapped);
            RegisterCommand = new DelegateCommand(RegisterHandler);
            PrivacyPageTappedCommand = new DelegateCommand(PrivacyPageHandler);
            TermsPageTappedCommand = new DelegateCommand(TermsPageHandler);
        }

        public override void OnAppearing()
        {
            // ThreadOption.UIThread runs the handler on the UI thread because it sets bindable
            // properties and shows dialogs. The true flag keeps a strong reference to the
            // subscriber, which is why the explicit Unsubscribe in OnDisappearing is needed.
            _performLoginToken = _eventAggregator.GetEvent<PerformLoginEvent>().Subscribe(PerformLoginEventHandler, ThreadOption.UIThread, true);
            base.OnAppearing();
        }

        /// <summary>
        /// Also called by apps to clean the current login: the password is cleared.
        /// </summary>
        public override void OnDisappearing()
        {
            // Removes the handler registered in OnAppearing. Without this, a PerformLoginEvent
            // published while another page is shown would still start a login here.
            _eventAggregator.GetEvent<PerformLoginEvent>().Unsubscribe(_performLoginToken);
            // Only the password is cleared; Username keeps its value for the next visit to the
            // page.
            Password = string.Empty;
            base.OnDisappearing();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        private void PerformLoginEventHandler(PerformLoginEventArgs args)
        {
            // Passes null because the DelegateCommand built in the constructor takes no parameter.
            // This runs exactly the same path as a tap on the button.
            LoginTappedCommand.Execute(null);
        }

        /// <summary>
        /// This is async void because it is a command handler. Exceptions from the field check, the
        /// auth call and HandleLoginStatus are caught below, logged, and turned into the
        /// unexpected-error alert.
        /// </summary>
        protected virtual async void onLoginTapped()
        {
            try
            {
                // Only null or empty fields are stopped here, and they are stopped before any
                // network call. A username of spaces passes this check and goes to the auth
                // service.
                if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password))
                {
                    await UnsuccessfulCredentialLoginHandler_CredentialsRequired();
                    return;
                }

                // The loading mask is switched on or off in the configuration. HideLoading is
                // called afterwards in both cases.
                if (_config.IdentityModuleServiceControl.UseLoadingAnimation)
                {
                    _userDialogs.ShowLoading(null, MaskType.Black);
                }

                // The result is awaited before the mask is hidden, so the mask covers the whole
                // call to the service.
                LoginResult loginResult = await _authService.AuthenticateV2Async(Username, Password, false);
                _userDialogs.HideLoading();
                // Passing false means that a LoggedIn result is reported as
                // EnumLoginType.Credential.
                await HandleLoginStatus(loginResult, false);
            }
            catch (Exception ex)
            {
                _errorLogger.LogError(ex);
                // The mask is hidden here too, because the exception may have been thrown before
                // the HideLoading call in the try block ran.
                _userDialogs.HideLoading();
                await UnsuccessfulLoginHandler_UnexpectedErrors();
            }
        }

        /// <summary>
        /// Acts on every sign-in outcome: goes on after success, to the enforcement pages (with
        /// Username, Password and Token), or shows the matching alert.
        /// </summary>
        protected async Task HandleLoginStatus(LoginResult loginResult, bool isBiometricLogin)
        {
            var resources = _config.MobileIdentityAppResources;
            // A null result is treated as LoginStatus.Error. Error has no case of its own, so it
            // falls to the default branch; for example, a null loginResult leads to the
            // unexpected-error alert.
            switch (loginResult?.Status ?? LoginStatus.Error)
            {
                case LoginStatus.LoggedIn:
                    // isBiometricLogin picks the login type: true gives BiometricId and false
                    // gives Credential.
                    await SuccessfulLoginFollowUpActions(isBiometricLogin ? EnumLoginType.BiometricId : EnumLoginType.Credential);
                    break;
                case LoginStatus.Invalid:
                    await _pageDialogService.DisplayAlertAsync(resources.LoginPage_alert_title_invalid_credentials,
                        resources.LoginPage_alert_message_invalid_credentials, resources.Global_alert_confirm_button);
                    break;
                case LoginStatus.UserLocked:
                    await UnsuccessfulLoginHandler_LockoutUser();
                    break;
                case LoginStatus.EnforcePassword:
                    // loginResult cannot be null in this case, because a null result became Error
                    // and never reaches it. The token from the result is sent to the enforcement
                    // page along with the typed credentials.
                    await _navigationService.NavigateAsync("EnforcePasswordPage", EnforcementParameters(loginResult.Token));
                    break;
                case LoginStatus.EnforceSecurityQuestion:
                    await _navigationService.NavigateAsync("EnforceSecurityQuestionPage", EnforcementParameters(loginResult.Token));
                    break;
                case LoginStatus.NoInternet:
                    await _pageDialogService.DisplayAlertAsync(resources.LoginPage_alert_title_no_internet_connection,
                        resources.LoginPage_alert_message_no_internet_connection, resources.Global_alert_confirm_button);
                    break;
                case LoginStatus.BiometricLoginTouchIdNotSupportedByDevice:
                    await _pageDialogService.DisplayAlertAsync(resources.LoginPage_alert_title_biometric_authentication_not_supported,
                        resources.LoginPage_alert_message_device_no_support_biometricId, resources.Global_alert_confirm_button);
                    break;
                case LoginStatus.BiometricLoginNoUserAccountFound:
                    await _pageDialogService.DisplayAlertAsync(resources.LoginPage_alert_title_no_account_linked_to_touchID_errors,
                        resources.LoginPage_alert_message_no_account_linked_to_touchID_errors, resources.Global_alert_confirm_button);
                    break;
                // A canceled login and a fallback request both end without any alert, so the user
                // stays on the login page.
                case LoginStatus.BiometricLoginCanceled:
                case LoginStatus.BiometricLoginFallbackRequested:
                    break;
                default:
                    await UnsuccessfulLoginHandler_UnexpectedErrors();
                    break;
            }
        }

        /// <summary>
        /// Builds the parameters for both enforcement pages. Username and Password are read when
        /// this is called, which is before navigation, so the password is still set and has not yet
        /// been cleared by OnDisappearing.
        /// </summary>
        private NavigationParameters EnforcementParameters(string token)
        {
            var parameters = new NavigationParameters();
            parameters.Add("Username", Username);
            parameters.Add("Password", Password);
            parameters.Add("Token", token);
            return parameters;
        }

        /// <summary>
        /// HideLoading is called again so that callers who showed the mask do not have to hide it
        /// themselves. The destination always comes from the configured post-login key; loginType
        /// does not change it.
        /// </summary>
        protected async Task SuccessfulLoginFollowUpActions(EnumLoginType loginType)
        {
            _userDialogs.HideLoading();
            await _navigationService.NavigateAsync(_config.IdentityModuleNavigationKeyBag.NavigationKey_WhenSuccesfulLogin);
        }

        /// <summary>
        /// Virtual so that apps can replace the locked-account alert. HandleLoginStatus calls it
        /// for the UserLocked status.
        /// </summary>
        protected virtual async Task UnsuccessfulLoginHandler_LockoutUser()
        {
            var resources = _config.MobileIdentityAppResources;
            await _pageDialogService.DisplayAlertAsync(resources.LoginPage_alert_title_lockedoutUser_errors,
                resources.LoginPage_alert_message_lockedoutUser_errors, resources.Global_alert_confirm_button);
        }

        /// <summary>
        /// After the alert, the password box gets the focus when a username was given.
        /// </summary>
        protected async Task UnsuccessfulCredentialLoginHandler_CredentialsRequired()
        {
            var resources = _config.MobileIdentityAppResources;
            await _pageDialogService.DisplayAlertAsync(resources.LoginPage_alert_title_invalid_credentials,
                resources.LoginPage_alert_message_credentials_required, resources.Global_alert_confirm_button);
            if (!string.IsNullOrEmpty(Username))
            {
                // Published only after the awaited alert has been dismissed, so the focus moves
                // once the dialog is gone.
                _eventAggregator.GetEvent<FocusPasswordEntryEvent>().Publish(new FocusPasswordEntryEventArgs());
            }
        }

        /// <summary>
        /// Called both from the catch block in onLoginTapped and from the default branch of
        /// HandleLoginStatus.
        /// </summary>
        protected async Task UnsuccessfulLoginHandler_UnexpectedErrors()
        {
            var resources = _config.MobileIdentityAppResources;
            await _pageDialogService.DisplayAlertAsync(resources.LoginPage_alert_title_unexpected_errors,
                resources.LoginPage_alert_message_unexpected_errors, resources.Global_alert_confirm_button);
        }

        /// <summary>
        /// The navigation handlers are virtual so apps can send the commands elsewhere. Each one
        /// reads its key from the configuration's navigation key bag at the moment of the tap.
        /// </summary>
        protected virtual async void RegisterHandler()
        {
            await _navigationService.NavigateAsync(_config.IdentityModuleNavigationKeyBag.NavigationKey_Registeration);
        }

        protected virtual async void PrivacyPageHandler()
        {
            await _navigationService.NavigateAsync(_config.IdentityModuleNavigationKeyBag.NavigationKey_PrivacyStatementPage);
        }

        protected virtual async void ContactUsPageHandler()
        {
            await _navigationService.NavigateAsync(_config.IdentityModuleNavigationKeyBag.NavigationKey_ContactUsPage);
        }

        protected virtual async void TermsPageHandler()
        {
            await _navigationService.NavigateAsync(_config.IdentityModuleNavigationKeyBag.NavigationKey_TermsPage);
        }
    }
}
