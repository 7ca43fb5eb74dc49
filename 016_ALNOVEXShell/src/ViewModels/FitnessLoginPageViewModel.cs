/*
 * Runs the sign-in page: it checks the typed credentials and authenticates. On success it fetches
 * member data, stores it in the account properties, the application store and local property
 * storage, picks the page to open after login, and then shows the terms page or runs the base
 * class's follow-up actions. The same member steps run as an automatic sign-in each time the page
 * is navigated to, but only when the stored "hasLoggedIn" flag is "true". GetMemberInfo fills
 * _fitnessAppMemberResponse, which SaveMemberInfoInKeyChain, the network search setup and
 * SetMemberProgramForConnect read later. SaveMemberInfoInKeyChain sets contractsArray and the
 * home-page keys that InitializeNavigationKeyBag reads, so it must run first. Most button handlers
 * use _buttonEnabled as a shared guard against a second tap while a navigation is pending.
 */
using ALNOVEX.MobileIdentity.Enums;
using ALNOVEX.MobileIdentity.Models.Enums;
using ALNOVEX.MobileIdentity.Models.Service.Auth;
using ALNOVEX.MobileIdentity.Services.Interfaces;
using ALNOVEX.Shell.Helpers;
using ALNOVEX.Shell.Model;
using ALNOVEX.Mobile.AppVersionChecker.Services;
using ALNOVEX.Mobile.Common.Services.Helpers;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.NetworkSearch.Core.Helpers.Interfaces;
using ALNOVEX.Mobile.NetworkSearch.Core.Model;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.AnalyticsService;
using ALNOVEX.Mobile.SessionTracker.DataAccess;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories;
using ALNOVEX.Mobile.SessionTracking.Utilities.Models;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using ALNOVEX.Mobile.UserReview.Services;
using Newtonsoft.Json;
using Plugin.Fingerprint.Abstractions;
using Plugin.Messaging;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using ALNOVEX.Mobile.HealthDataManager.Services.Interfaces;
using ALNOVEX.MobileIdentity.ViewModels;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using static ALNOVEX.Mobile.NetworkSearch.Core.Model.AnalyticEventProperties;
namespace ALNOVEX.Shell.ViewModels
{
    /// <summary>
    /// View model for the login page. It overrides the base LoginPageViewModelV2 hooks for login,
    /// registration, lockout and the privacy, terms and contact links. Through IInitialize, Prism
    /// passes it the navigation parameters when the page is navigated to, before OnNavigatedTo
    /// runs.
    /// </summary>
    public class FitnessLoginPageViewModel : LoginPageViewModelV2, IInitialize
    {
        private IAppVersionService _appVersionService;
        private IAccountService _accountService;
        private IImageLogoService _imageLogoService;
        private IAccountContext _accountContext;
        private IAccountContextService _accountContextService;
        private IUserActionRequirement _userActionRequirement;
        private IPropertyStorageRepository _propertyStorageRepository;
        private IActiveSessionService _activeSessionService;
        private ISessionHelperService _sessionHelperService;
        private IAppCenterAnalyticsService _analyticsService;
        private IFileLoggerService _fileLoggerService;
        private IVLDSessionManagerService _vldSessionManagerService;
        private IVLDUserProvisioningService _vldUserProvisioningService;
        private readonly INetworkSearchHelper _networkSearchHelper;
        private readonly ICrossConnectivityHelper _crossConnectivityHelper;
        private readonly IReviewService _reviewService;
        private IUserService _userService;
        public ICommand LanguageAssistanceCommand { get; set; }
        public ICommand ContactUsPageTappedCommand { get; set; }
        /// <summary>
        /// Source of the member lookup. GetFitnessAppMemberInfo is awaited in GetMemberInfo and
        /// nowhere else.
        /// </summary>
        private IFitnessAppMemberRequest _fitnessAppMemberRequest { get; set; }
        /// <summary>
        /// Null until GetMemberInfo runs. It keeps the last response even when GetMemberInfo
        /// returns false.
        /// </summary>
        private FitnessAppMemberResponse _fitnessAppMemberResponse { get; set; }
        /// <summary>
        /// First entry is treated as the current account. It is reloaded from the account service
        /// under the "ias_default_auth_service_" key in the login, registration and auto-login
        /// paths.
        /// </summary>
        private IList<AccountInfo> _accountInfoList { get; set; }
        /// <summary>
        /// Set by SaveMemberInfoInKeyChain and read by InitializeNavigationKeyBag to decide whether
        /// the disclaimer page is shown. It stays null if the member has no contracts.
        /// </summary>
        private string[] contractsArray { get; set; }
        /// <summary>
        /// Re-entry guard for the navigation handlers, which write this field directly. Those
        /// writes bypass SetProperty, so no property-change notification reaches the bound view.
        /// </summary>
        private bool _buttonEnabled;
        public bool ButtonEnabled
        {
            get { return this._buttonEnabled; }
            set { SetProperty(ref _buttonEnabled, value); }
        }
        /// <summary>
        /// Starts true. It is cleared whenever an automatic or manual sign-in cannot continue, and
        /// Initialize resets it from the navigation parameters.
        /// </summary>
        private bool _isAutoLogin;
        public bool IsAutoLogin
        {
            get { return _isAutoLogin; }
            set { SetProperty(ref _isAutoLogin, value); }
        }


        /// <summary>
        /// Stores the services the sign-in flow uses and forwards the shared ones to the base
        /// class, which exposes them as _applicationStore, _config, _userDialogs and similar
        /// members.
        /// </summary>
        public FitnessLoginPageViewModel(
            IAppVersionService appVersionService,
            INavigationService navigationService,
            ILoggerFacade loggerFacade,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            ALNOVEX.MobileIdentity.Services.Interfaces.IAuthService authService,
            IFingerprint fingerprintService,
            IApplicationStore applicationStore,
            IMessaging messagingService,
            IDeviceInfoService deviceInfoService,
            IFitnessAppMemberRequest fitnessAppMemberRequest,
            ALNOVEX.MobileIdentity.Models.Configuration.IIdentityModuleConfig config,
            IUserService userService,
            ALNOVEX.Mobile.Common.Services.Services.Interfaces.ILogger logger,
            IUserDialogs userDialogs,
            IAccountService accountService,
            IAccountContext accountContext,
            IAccountContextService accountContextService,
            IUserActionRequirement userActionRequirement,
            IPropertyStorageRepository propertyStorageRepository,
            IActiveSessionService activeSessionService,
            ISessionHelperService sessionHelperService,
            IImageLogoService imageLogoService,
            IFileLoggerService fileLoggerService,
            IAppCenterAnalyticsService analyticsService,
            IVLDSessionManagerService vLDSessionManagerService,
            IVLDUserProvisioningService vLDUserProvisioningService,
            INetworkSearchHelper networkSearchHelper,
            ICrossConnectivityHelper crossConnectivityHelper,
            ALNOVEX.Mobile.FitApp.OnBoarding.Helpers.IImageService imageService,
            IReviewService reviewService)
            : base(navigationService, loggerFacade, eventAggregator,
                  pageDialogService, authService, fingerprintService,
                  applicationStore, messagingService,deviceInfoService,
                  config, userDialogs, userService, logger)
        {
            _accountService = accountService;
            _accountContext = accountContext;
            _accountContextService = accountContextService;
            _userActionRequirement = userActionRequirement;
            _propertyStorageRepository = propertyStorageRepository;
            _activeSessionService = activeSessionService;
            _sessionHelperService = sessionHelperService;
            _fitnessAppMemberRequest = fitnessAppMemberRequest;
            _networkSearchHelper = networkSearchHelper;
            _analyticsService = analyticsService;
            _imageLogoService = imageLogoService;
            _fileLoggerService = fileLoggerService;
            _appVersionService = appVersionService;
            _vldSessionManagerService = vLDSessionManagerService;
            _vldUserProvisioningService = vLDUserProvisioningService;
            _crossConnectivityHelper = crossConnectivityHelper;
            _userService = userService;
            _reviewService = reviewService;
            // Buttons start usable. Auto-login is assumed until Initialize or
            // NavigateUserToFirstPage decides otherwise.
            ButtonEnabled = true;
            IsAutoLogin = true;

            this.ForgotCredentialsCommand = new DelegateCommand(this.ForgotCredentialsHandler);
            this.LanguageAssistanceCommand = new DelegateCommand(this.LanguageAssistanceHandler);
            this.ContactUsPageTappedCommand = new DelegateCommand(this.ContactUsPageHandler);
            // Terms and privacy pages opened from here hide their header or navigation bar. Terms
            // accept buttons stay hidden until DisplayTermsAndConditionsIfNeeded turns them on for
            // a required acceptance.
            this._applicationStore.Properties["TERMS_HIDE_HEADER"] = true;
            this._applicationStore.Properties["SHOW_TERMS_BUTTONS"] = false;
            this._applicationStore.Properties["PRIVACYSTATEMENT_HIDE_NAV_BAR"] = true;
            _analyticsService.SetPageName(AnalyticEventProperties.FitnessLoginPage.PageName);
            // Loads the onboarding background image ahead of time so it is ready when the
            // onboarding path is taken after login.
            imageService.PreloadSvg("onboarding_rewardsfit_bg.svg");
        }

        /// <summary>
        /// Alert for a failed member lookup after authentication. The title depends on where the
        /// flow started, read from "BENEFIT_CALL_LOCATION".
        /// </summary>
        private async Task UnsuccessfulLoginHandler_GetMemberError()
        {
            string title = "";
            string description = "";

            // RegisterHandler sets "Registration". If that value is still present, the user has
            // just registered, so the alert says registration succeeded. Any other value gives an
            // empty title and a generic message.
            if (this._applicationStore.Properties["BENEFIT_CALL_LOCATION"].ToString() == "Registration")
            {
                title = "Registration Complete";
                description = "Registration was successful but something went wrong. Please try logging in again.";
            }
            else
            {
                description = "Something went wrong. Please try again.";
            }
            // Resets the location so a later failure in an ordinary login gets the generic
            // message.
            this._applicationStore.Properties["BENEFIT_CALL_LOCATION"] = "Login";
            await this._pageDialogService.DisplayAlertAsync(title, description, this._config.MobileIdentityAppResources.Global_alert_confirm_button);
        }

        /// <summary>
        /// The text for all three parts of the alert comes from application-store keys. The keys
        /// must be present and non-null, because ToString is called on each value.
        /// </summary>
        private async Task UnsuccessfulLoginHandler_NoInternetConnection()
        {
            await this._pageDialogService.DisplayAlertAsync(this._applicationStore.Properties["NO_INTERNET_ALERT_TITLE"].ToString(),
                this._applicationStore.Properties["NO_INTERNET_ALERT_BODY"].ToString(),
                this._applicationStore.Properties["NO_INTERNET_ALERT_ACKNOWKLEGEMENT"].ToString());
        }

        /// <summary>
        /// Lockout alert with two buttons. DisplayAlertAsync returns true only for the first
        /// ("Contact Us"), which opens the same contact flow as the page's contact link.
        /// </summary>
        protected override async Task UnsuccessfulLoginHandler_LockoutUser()
        {
            if (await this._pageDialogService.DisplayAlertAsync(this._config.MobileIdentityAppResources.LoginPage_alert_title_lockedoutUser_errors, this._config.MobileIdentityAppResources.LoginPage_alert_message_lockedoutUser_errors, "Contact Us", "Cancel"))
            {
                ContactUsPageHandler();
            }
        }

        /// <summary>
        /// Handler for the login button. Because it is async void, every failure must be caught
        /// here. The catch logs the failure, hides the loading overlay and shows the base
        /// unexpected-error alert.
        /// </summary>
        protected override async void onLoginTapped()
        {
            try
            {
                // Marks this as a login attempt so a later member-lookup failure shows the generic
                // message, not the registration one.
                this._applicationStore.Properties["BENEFIT_CALL_LOCATION"] = "Login";
                if (this.IsValidCreditentials())
                {
                    // The overlay appears only when the module configuration asks for it. Each
                    // exit path below calls HideLoading or reaches a page change.
                    if (this._config.IdentityModuleServiceControl.UseLoadingAnimation)
                    {
                        _userDialogs.ShowLoading(null, MaskType.Black);
                    }
                    
                    // Connectivity is checked before any server call. Without it, the overlay is
                    // hidden and the no-internet alert is shown.
                    if (this._crossConnectivityHelper.HasInternetConnectivity())
                    {
                        this._fileLoggerService.Info("FitnessLoginPageViewModel.onLoginTapped - HasInternetConnectivity is true");
                        LoginResult loginResult = await this._authService.AuthenticateV2Async(this.Username, this.Password, false);
                        // Status is compared as an upper-cased string, so "LoggedIn" becomes
                        // "LOGGEDIN". A null result gives a null string and falls to the
                        // non-success branch.
                        string resultValue = loginResult?.Status.ToString().ToUpper();

                        //All login responses are window app SSO messages, it is used by windows hence we need port to our mobile app.
                        //Examples: LoggedIn, UserNameNotFound, etc
                        if (resultValue == "LOGGEDIN")                        
                        {
                            // Member data is required even after a successful authentication.
                            // Without it the user stays on this page with auto-login off.
                            if (await GetMemberInfo())
                            {
                                this._accountInfoList = await this._accountService.GetAllAccountInfoListAsync("ias_default_auth_service_");
                                if (this._accountInfoList == null)
                                {
                                    this._fileLoggerService.Error("FitnessLoginPageViewModel.onLoginTapped - _accountInfoList is null");
                                }
                                // Must run before the network search setup and
                                // DisplayTermsAndConditionsIfNeeded. It sets the member id,
                                // contractsArray and the home-page keys that those later steps
                                // read.
                                await SaveMemberInfoInKeyChain();

                                if (this._accountInfoList.Count > 0)
                                {
                                    AccountInfo account = this._accountInfoList.FirstOrDefault();
                                    this._applicationStore.Properties["FIRST_NAME"] = account.FirstName;
                                    // Runs before InsertUserLogginInfoIntoDB. ReEnableAppSettings
                                    // compares against the previously saved "loggedInUsername",
                                    // which the insert then overwrites with the current user.
                                    ReEnableAppSettings();
                                }

                                await this._networkSearchHelper.SetupNetworkSearchParameters(_fitnessAppMemberResponse.member);

                                // After all appSettings configuration is done it is save to save the login info into db
                                InsertUserLogginInfoIntoDB();

                                // Calls the page's own OnDisappearing before the success event and
                                // the next navigation.
                                CleanCurrentLogin();
                                SendLoginSuccessfulEvent();
                                await DisplayTermsAndConditionsIfNeeded();
                            
                            }
                            else
                            {
                                // The overlay must be hidden here because no navigation follows.
                                // Auto-login is turned off so the failed member lookup is not
                                // retried automatically.
                                _userDialogs.HideLoading();
                                this.IsAutoLogin = false;
                                await UnsuccessfulLoginHandler_GetMemberError();
                            }
                        }
                        else
                        {
                            // For every other status, both navigation targets point back to the
                            // login page, and the login target adds "tryAutoLogin". For example,
                            // "/LoginPage" becomes "/LoginPage?tryAutoLogin=true", which
                            // Initialize turns into IsAutoLogin = true.
                            var navKeyLogout = this._applicationStore.Properties["NAVIGATION_KEY_ON_SUCCESSFUL_LOGOUT"].ToString();
                            var identityModuleNavigationKeyBag = new IdentityModuleNavigationKeyBag
                            {
                                NavigationKey_WhenSuccesfulLogout = navKeyLogout,
                                NavigationKey_WhenSuccesfulLogin = navKeyLogout + "?tryAutoLogin=true"
                            };

                            // When the server demands a new password or security question,
                            // "hasLoggedIn" and the username are written first. Coming back to
                            // this page after that step then passes ShouldUserBeLoggedIn and signs
                            // in automatically.
                            if (resultValue == "ENFORCEPASSWORD" || resultValue == "ENFORCESECURITYQUESTION")
                            {
                                if (this._accountInfoList == null)
                                {
                                    this._accountInfoList = await this._accountService.GetAllAccountInfoListAsync("ias_default_auth_service_");
                                    if (this._accountInfoList == null)
                                    {
                                        this._fileLoggerService.Error("FitnessLoginPageViewModel.onLoginTapped - _accountInfoList is null");
                                    }
                                }

                                this.InsertUserLogginInfoIntoDB();
                            }

                            // The base HandleLoginStatus reads this bag from the configuration, so
                            // it must be assigned before the call.
                            this._config.IdentityModuleNavigationKeyBag = identityModuleNavigationKeyBag;
                            await this.HandleLoginStatus(loginResult, false);
                        }
                    }
                    else
                    {
                        _userDialogs.HideLoading();
                        await UnsuccessfulLoginHandler_NoInternetConnection();
                    }
                }
                else
                {
                    // Reached when either field is empty. The base class shows the
                    // credentials-required message.
                    await UnsuccessfulCredentialLoginHandler_CredentialsRequired();
                }
                 // Sent after every path that completes without an exception, including failed
                 // logins. It is not sent when the catch block runs.
                 _analyticsService.SendEvent(EnumAnalyticEvent.CLICK_TAP, AnalyticEventProperties.FitnessLoginPage.LoginClicked);
            }
            catch (Exception ex)
            {
                _fileLoggerService.Error("FitnessLoginPageViewModel.OnLoginTapped - Exception: {0}", ex.Message);
                _userDialogs.HideLoading();
                await UnsuccessfulLoginHandler_UnexpectedErrors();
            }
        }

        /// <summary>
        /// Registration link. It records "Registration" as the call location so a member failure
        /// after registration gets its own alert title.
        /// </summary>
        protected override async void RegisterHandler()
        {
            
            if (_buttonEnabled)
            {
                this._applicationStore.Properties["BENEFIT_CALL_LOCATION"] = "Registration";
                // Blocks further taps while the connectivity check and navigation run. Both
                // branches restore the flag.
                this._buttonEnabled = false;
                if (this._crossConnectivityHelper.HasInternetConnectivity())
                {
                    string backToLoginPage = this._applicationStore.Properties["NAVIGATION_KEY_ON_SUCCESSFUL_LOGOUT"].ToString();
                    var identityModuleNavigationKeyBag = new IdentityModuleNavigationKeyBag
                    {
                        NavigationKey_WhenSuccesfulLogout = backToLoginPage,
                        NavigationKey_WhenSuccesfulLogin = backToLoginPage + "?tryAutoLogin=true"
                    };

                    // The account list is loaded only if no earlier step loaded it, so the
                    // username can be written together with "hasLoggedIn".
                    if (this._accountInfoList == null)
                    {
                        this._accountInfoList = await this._accountService.GetAllAccountInfoListAsync("ias_default_auth_service_");
                        if (this._accountInfoList == null)
                        {
                            this._fileLoggerService.Error("FitnessLoginPageViewModel.RegisterHandler - _accountInfoList is null");
                        }
                    }
                    // Writing "hasLoggedIn" before leaving means that returning to this page
                    // through the bag's "tryAutoLogin" target attempts an automatic sign-in.
                    this.InsertUserLogginInfoIntoDB();
                    this._config.IdentityModuleNavigationKeyBag = identityModuleNavigationKeyBag;
                    // The leading slash makes this an absolute Prism navigation, which replaces
                    // the current page stack with the registration pages.
                    await this._navigationService.NavigateAsync("/CustomNavigationPage/RegistrationPageOne");
                    this._buttonEnabled = true;

                    CleanCurrentLogin();
                }
                else
                {
                    await UnsuccessfulLoginHandler_NoInternetConnection();
                    this._buttonEnabled = true;
                    this._fileLoggerService.Warn("FitnessLoginPageViewModel.RegisterHandler: No Internet Connection");
                }
                // Sent only when the guard let the tap through, whether or not there was
                // connectivity.
                _analyticsService.SendEvent(EnumAnalyticEvent.CLICK_TAP, AnalyticEventProperties.FitnessLoginPage.RegisterClicked);
            }
        }

        /// <summary>
        /// Only the presence of the key counts, never its value. "?tryAutoLogin=true" sets true,
        /// and any navigation without the key sets false.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            this.IsAutoLogin = parameters.ContainsKey("tryAutoLogin");
        }

        /// <summary>
        /// Each arrival on the page records a page-start event and then tries the stored-account
        /// sign-in. The attempt is made regardless of IsAutoLogin.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            //This is a workaround to track all the pages in navigation flow because many pages skip OnNavigatedTo in a normal flow.
            _analyticsService.SendEvent(EnumAnalyticEvent.Page_Start, null);
            await NavigateUserToFirstPage();
        }
        /// <summary>
        /// Page-end event pairs with the Page_Start sent in OnNavigatedTo.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            _analyticsService.SendEvent(EnumAnalyticEvent.Page_End, null);
        }
        /// <summary>
        /// Wraps the page's OnDisappearing so the sign-in paths can run it after finishing.
        /// </summary>
        private void CleanCurrentLogin()
        {
            OnDisappearing();
        }

        /// <summary>
        /// Copies member data from _fitnessAppMemberResponse into the first account and the
        /// application store. It needs a successful GetMemberInfo first, and does nothing when no
        /// account is stored.
        /// </summary>
        public async Task SaveMemberInfoInKeyChain()
        {
            if (_accountInfoList.Count > 0)
            {
                string contractsString = string.Empty;
                // Contracts are joined with commas, so ["A","B"] becomes "A,B". With no contracts
                // the string stays empty and contractsArray ends up null.
                if (_fitnessAppMemberResponse.member?.Contracts?.Count > 0)
                {
                    contractsString = string.Join(",", _fitnessAppMemberResponse.member?.Contracts.ToArray());
                }
                AccountInfo account = this._accountInfoList.FirstOrDefault();

                var dirty = false;
                // Account properties are only added, never overwritten, so values from an earlier
                // sign-in on the same account are kept.
                if (!account.Properties.ContainsKey("healthPlanId")) {
                    account.Properties.Add("healthPlanId", _fitnessAppMemberResponse.member.EligPlanID);
                    dirty = true;
                }
                if (!account.Properties.ContainsKey("contractNumber")) {
                    account.Properties.Add("contractNumber", contractsString);
                }
                if(!account.Properties.ContainsKey("benefitAttribute")) {
                    account.Properties.Add("benefitAttribute", _fitnessAppMemberResponse.member.BenefitAttributeName);
                }

                // Static member id, read later by the review prompt in
                // DisplayTermsAndConditionsIfNeeded.
                App._memberId = _fitnessAppMemberResponse.member?.MemberId;

                this._applicationStore.Properties["USER_CONTRACT_IDS"] = contractsString;
                contractsArray = _fitnessAppMemberResponse.member?.Contracts?.ToArray();
                var benefitNameProvider = _fitnessAppMemberResponse.member?.BenefitAttributeName;
                // A missing Connected value counts as not connected.
                var iSConnected = _fitnessAppMemberResponse.member?.Connected ?? false;
                this._applicationStore.Properties["HAS_INCENTIVES"] = _fitnessAppMemberResponse?.member?.BenefitAttributesList?.HasIncentives;
                this._applicationStore.Properties["BENEFIT_NAME"] = _fitnessAppMemberResponse?.member.BenefitAttributeName;
                // The flag is set only on iOS. Because && binds tighter than ||, the first benefit
                // name qualifies on its own, and the other two qualify only when the member is
                // connected. Any other benefit sets false.
                if (Device.RuntimePlatform == Device.iOS && (benefitNameProvider == "HasHealthyRoads" || (benefitNameProvider == "HasSilverAndFit" || benefitNameProvider == "HasActiveAndFit") && iSConnected))
                {
                    this._applicationStore.Properties["HasAppleWatch"] = true;
                }
                else
                {
                    this._applicationStore.Properties["HasAppleWatch"] = false;
                }

                SetMemberProgramForConnect();

                // Writes the home route under "NAVIGATION_KEY_ON_SUCCESSFUL_LOGIN".
                // InitializeNavigationKeyBag and the review check read this key, so it must be set
                // before they run.
                this.SetHomePage(benefitNameProvider);
                // The logo is saved only when none is stored, so the first stored value is kept on
                // later sign-ins.
                if (string.IsNullOrEmpty(this._propertyStorageRepository.Get("logo").Value))
                {
                    _propertyStorageRepository.Save(new PropertyStorage { Key = "logo", Value = this._fitnessAppMemberResponse.Logo });
                }
                var currentLogo = this._imageLogoService.GetImage("logo");
                // An image entry is inserted only when none exists or its source is empty. The
                // source is the same logo string from the member response.
                if (string.IsNullOrEmpty(currentLogo?.Source))
                {
                    var imageLogo = new ImageLogoEntity
                    {
                        Name = "logo",
                        Source = this._fitnessAppMemberResponse.Logo,
                        CobrandLogoUrl = string.Empty,
                        HideSiteLogo = false,
                        IsCustomized = false,
                        ImageSourceType = Mobile.SessionTracking.Utilities.Constants.ImageSourceType.FitnessCobrandApi
                    };
                    _imageLogoService.InsertImage(imageLogo);
                }
                // The account is written back only when dirty was set, which happens only when
                // "healthPlanId" was added above.
                if (dirty)
                {
                    await _accountService.UpdateAccount("ias_default_auth_service_", account.Username, account.Properties);
                }
            }
        }

        /// <summary>
        /// Automatic sign-in from stored accounts, run from OnNavigatedTo. Any failure leaves the
        /// user on this page with IsAutoLogin false or an error alert.
        /// </summary>
        private async Task NavigateUserToFirstPage()
        {
            try
            {
                // Without the stored flag, ShouldUserBeLoggedIn deletes all stored accounts, and
                // the page waits for manual entry.
                var hasUserLoggedInBefore = await ShouldUserBeLoggedIn();
                if (!hasUserLoggedInBefore)
                {
                    this.IsAutoLogin = false;
                    return;
                }

                this._accountInfoList = await this._accountService.GetAllAccountInfoListAsync("ias_default_auth_service_");
                if (this._accountInfoList == null)
                {
                    this._fileLoggerService.Error("FitnessLoginPageViewModel.NavigateUserToFirstPage - _accountInfoList is null");
                }


                if (this._accountInfoList.Count > 0)
                {
                    AccountInfo account = this._accountInfoList.FirstOrDefault();
                    // Loads the first account's stored tokens into the shared account context,
                    // which RenewAccountContextAsync then works from.
                    this._accountContext.RegisterAccountProperties(account.Username, account.FirstName, account.LastName,
                        account.AccessToken, account.BiometricIdEnabled, account.TokenUtcExpirationDate, account.RefreshToken, account.IdToken);
                    this._applicationStore.Properties["FIRST_NAME"] = account.FirstName;

                    var authentication = await this._accountContextService.RenewAccountContextAsync();

                    //Renew account context return NoAvailability if there is no internet or there no auth server available (biometrics auth server is always attemped only).
                    if (authentication == AccountContextState.Authenticated || authentication == AccountContextState.LoggedIn)
                    {
                        // Same member steps as a manual login, minus the account-settings and
                        // success-event steps.
                        var memberProceded = await this.GetMemberInfo();
                        if (memberProceded)
                        {
                            await SaveMemberInfoInKeyChain();
                            await _networkSearchHelper.SetupNetworkSearchParameters(_fitnessAppMemberResponse.member);
                            await DisplayTermsAndConditionsIfNeeded();
                        }
                        else
                        {
                            // Removing "hasLoggedIn" makes the next visit delete the stored
                            // accounts instead of retrying the automatic sign-in.
                            this._propertyStorageRepository.Delete(new PropertyStorage { Key = "hasLoggedIn" });
                            this.IsAutoLogin = false;
                            await UnsuccessfulLoginHandler_GetMemberError();
                        }
                        
                    }
                    else
                    {
                        await UnsuccessfulLoginHandler_NoInternetConnection();
                        this.IsAutoLogin = false;
                    }

                }
                else
                {
                    // The flag was set but no account is stored, so only auto-login is switched
                    // off.
                    this.IsAutoLogin = false;
                }
            }
            catch (Exception ex)
            {
                // IsAutoLogin is left unchanged here. Only the log entry and the base error alert
                // are produced.
                this._fileLoggerService.Error("FitnessLoginPageViewModel.NavigateUserToFirstPage - Exception: {0}", ex.Message);
                await UnsuccessfulLoginHandler_UnexpectedErrors();
            }
        }

        /// <summary>
        /// Both fields must be non-empty. Whitespace-only input still passes.
        /// </summary>
        private bool IsValidCreditentials()
        {
            return !string.IsNullOrEmpty(this.Username) && !string.IsNullOrEmpty(this.Password);
        }

        public ICommand ForgotCredentialsCommand { get; set; }
        /// <summary>
        /// Runs OnDisappearing on this page, then opens the forgot-credentials page as an absolute,
        /// modal, animated Prism navigation. The tap event is recorded after the navigation
        /// completes.
        /// </summary>
        private async void ForgotCredentialsHandler()
        {
            CleanCurrentLogin();
            await this._navigationService.NavigateAsync("/ForgotCredentialsPage", null, true, true);
            _analyticsService.SendEvent(EnumAnalyticEvent.CLICK_TAP, AnalyticEventProperties.FitnessLoginPage.ForgotPasswordClicked);
        }

        /// <summary>
        /// Privacy link. It uses the shared guard and checks connectivity before navigating, and
        /// the click event is recorded only when navigation happened.
        /// </summary>
        protected override async void PrivacyPageHandler()
        {
            if (_buttonEnabled)
            {
                _buttonEnabled = false;
                if (this._crossConnectivityHelper.HasInternetConnectivity())
                {
                    await this._navigationService.NavigateAsync("PrivacyStatementPage");
                    _buttonEnabled = true;
                    _analyticsService.SendEvent(EnumAnalyticEvent.CLICK_TAP, AnalyticEventProperties.FitnessLoginPage.PrivacyClicked);
                }
                else
                {
                    await UnsuccessfulLoginHandler_NoInternetConnection();
                    _buttonEnabled = true;
                }
            }
        }

        /// <summary>
        /// Contact link. There is no connectivity check. The title string stored first tells the
        /// shared program-selection page which list to show.
        /// </summary>
        protected override async void ContactUsPageHandler()
        {
            if (_buttonEnabled)
            {
                _buttonEnabled = false;
                this._applicationStore.Properties["PROGRAM_SELECTION_TITLE"] = "Contact Us";
                _analyticsService.SendEvent(EnumAnalyticEvent.CLICK_TAP, AnalyticEventProperties.FitnessLoginPage.ContactUsClicked);
                await this._navigationService.NavigateAsync("ProgramSelectPage");
                _buttonEnabled = true;
            }
        }

        /// <summary>
        /// Same flow as the contact link with a different title. Both open the one
        /// program-selection page.
        /// </summary>
        private async void LanguageAssistanceHandler()
        {
            if (_buttonEnabled)
            {
                _buttonEnabled = false;
                this._applicationStore.Properties["PROGRAM_SELECTION_TITLE"] = "Language Assistance";
                _analyticsService.SendEvent(EnumAnalyticEvent.CLICK_TAP, AnalyticEventProperties.FitnessLoginPage.LanguageAssistanceClicked);
                await this._navigationService.NavigateAsync("ProgramSelectPage");
                _buttonEnabled = true;
            }
        }

        /// <summary>
        /// Final step of both sign-in paths: it sets the post-login route, then either shows the
        /// terms page for acceptance or finishes the login in the base class. It ends by running
        /// OnDisappearing.
        /// </summary>
        private async Task DisplayTermsAndConditionsIfNeeded()
        {
            InitializeNavigationKeyBag();
            UserActionRequirementResult userActionRequirementResult = await this._userActionRequirement.ExecuteAsync(this._accountContext, null);
            if (userActionRequirementResult.IsRequired)
            {
                // Turns on the accept buttons only for this navigation and turns them off once it
                // completes. The page name is fixed to "TermsPage" whatever the requirement
                // service returned.
                this._applicationStore.Properties["SHOW_TERMS_BUTTONS"] = true;
                userActionRequirementResult.ActionPageName = "TermsPage";
                await this._navigationService.NavigateAsync(userActionRequirementResult.ActionPageName, userActionRequirementResult.ActionNavigationParameters?.ToNavigationParameters());
                _userDialogs.HideLoading();
                this._applicationStore.Properties["SHOW_TERMS_BUTTONS"] = false;
                _analyticsService.SendEvent(EnumAnalyticEvent.NAVIGATION, AnalyticEventProperties.FitnessLoginPage.TermsClicked);
            }
            else
            {
                // The base follow-up actions use the bag set by InitializeNavigationKeyBag to
                // leave the page.
                await this.SuccessfulLoginFollowUpActions(EnumLoginType.Password);
                // The review prompt shows over the home page once the sign-in has led there.
                if (this._config.IdentityModuleNavigationKeyBag.NavigationKey_WhenSuccesfulLogin == this._applicationStore.Properties["NAVIGATION_KEY_ON_SUCCESSFUL_LOGIN"].ToString())
                {
                    _reviewService.TryLaunchReviewPrompt("Enjoying " + this._applicationStore.Properties["APP_NAME"] + "?", App._memberId);
                }
            }
            CleanCurrentLogin();
        }

        /// <summary>
        /// Chooses the post-login route in priority order: a valid stored session, then onboarding,
        /// then the contract disclaimer, then the home page. The logout target is always the
        /// login-page key.
        /// </summary>
        private void InitializeNavigationKeyBag()
        {
            IdentityModuleNavigationKeyBag navigationKeyBag = new IdentityModuleNavigationKeyBag();
            var currentSession = _activeSessionService.GetLatestSession();

            //Detecting a found session even if there was an unexpected application shutdown/interrupt
            if (currentSession != null && _sessionHelperService.IsSessionValid(currentSession))
            {
                // A session that is still valid, even one left after the app stopped unexpectedly,
                // sends the user to the paused page or the timer page, depending on its paused
                // state.
                navigationKeyBag.NavigationKey_WhenSuccesfulLogin = _sessionHelperService.IsSessionPaused(currentSession) ?
                    this._applicationStore.Properties["SESSION_PAUSED_PAGE_LOGIN"].ToString() :
                    this._applicationStore.Properties["SESSION_TIMER_NAVIGATION_LOGIN"].ToString();
            }
            else if (string.IsNullOrEmpty(this._propertyStorageRepository.Get("hasOnboarding").Value) || (bool)this._applicationStore.Properties["FORCE_ONBOARDING"])
            {
                // Chained assignment, so the terms page's accept target and the login target get
                // the same first-time route.
                this._applicationStore.Properties["TERMS_PAGE_ACCEPT_NAVIGATE_PATH"] = navigationKeyBag.NavigationKey_WhenSuccesfulLogin = this._applicationStore.Properties["NAVIGATION_KEY_ON_SUCCESSFUL_LOGIN_FIRST_TIME"].ToString();
            }
            else if (string.IsNullOrEmpty(this._propertyStorageRepository.Get("fitRewardsDisclaimer").Value) && contractsArray != null && (contractsArray.Contains("005225") || contractsArray.Contains("005285")))
            {
                navigationKeyBag.NavigationKey_WhenSuccesfulLogin = "/FitRewardsDisclaimerPage";
            }
            else
            {
                navigationKeyBag.NavigationKey_WhenSuccesfulLogin = this._applicationStore.Properties["NAVIGATION_KEY_ON_SUCCESSFUL_LOGIN"].ToString();
            }

            navigationKeyBag.NavigationKey_WhenSuccesfulLogout = this._applicationStore.Properties["NAVIGATION_KEY_ON_SUCCESSFUL_LOGOUT"].ToString();
            this._config.IdentityModuleNavigationKeyBag = navigationKeyBag;
        }

        /// <summary>
        /// Terms link. It follows the same guard and connectivity pattern as the privacy link.
        /// </summary>
        protected override async void TermsPageHandler()
        {
            if (_buttonEnabled)
            {
                _buttonEnabled = false;
                if (this._crossConnectivityHelper.HasInternetConnectivity())
                {
                    await this._navigationService.NavigateAsync("TermsPage");
                    _buttonEnabled = true;
                    _analyticsService.SendEvent(EnumAnalyticEvent.CLICK_TAP, AnalyticEventProperties.FitnessLoginPage.TermsClicked);
                }
                else
                {
                    await UnsuccessfulLoginHandler_NoInternetConnection();
                    _buttonEnabled = true;
                }
            }
        }

        /// <summary>
        /// Fetches member data and stores it in _fitnessAppMemberResponse. It returns true only
        /// when both the member and its benefit name are present. An empty benefit name still
        /// counts as present.
        /// </summary>
        private async Task<bool> GetMemberInfo()
        {
            _fitnessAppMemberResponse = await _fitnessAppMemberRequest.GetFitnessAppMemberInfo();

            if (_fitnessAppMemberResponse?.member == null)
            {
                _fileLoggerService.Warn("FitnessLoginPageViewModel.GetMemberInfo - GetFitnessAppMemberInfo() returned null for member, returning false");
                return false;
            }

            if (_fitnessAppMemberResponse?.member?.BenefitAttributeName == null)
            {
                _fileLoggerService.Warn("FitnessLoginPageViewModel.GetMemberInfo - GetFitnessAppMemberInfo() returned null for BenefitAttributeName, returning false");
                return false;
            }

            _fileLoggerService.Info("FitnessLoginPageViewModel.GetMemberInfo - GetFitnessAppMemberInfo() returned a valid member, returning true");
            return true;

        }

        /// <summary>
        /// Reads the stored flag with an exact, case-sensitive comparison, so "True" or an empty
        /// value means false. On false it deletes every stored account under the default auth key.
        /// </summary>
        private async Task<bool> ShouldUserBeLoggedIn()
        {
            var loginStateRepositoryResult = this._propertyStorageRepository.Get("hasLoggedIn");
            var hasUserLoggedInBefore = string.Equals(loginStateRepositoryResult.Value, "true");
            if (!hasUserLoggedInBefore)
            {
                await _accountService.DeleteAllAccounts("ias_default_auth_service_");
            }

            return hasUserLoggedInBefore;
        }

        /// <summary>
        /// Saves "hasLoggedIn" once, and saves the first account's username on every call where an
        /// account exists. With no accounts, only the flag is written.
        /// </summary>
        private void InsertUserLogginInfoIntoDB()
        {
            if (string.IsNullOrEmpty(this._propertyStorageRepository.Get("hasLoggedIn").Value))
            {
                this._propertyStorageRepository.Save(new PropertyStorage { Key = "hasLoggedIn", Value = "true" });
            }

            if (this._accountInfoList?.FirstOrDefault() == null)
            {
                return;
            }

            this._propertyStorageRepository.Save(new PropertyStorage { Key = "loggedInUsername", Value = this._accountInfoList.FirstOrDefault().Username });
        }

        /// <summary>
        /// Compares the current account with the previously saved username. The same user with
        /// "hkEnabled" set to "true" restarts the session through _vldSessionManagerService. A
        /// different user gets "hkEnabled" reset to "false". Nothing happens when no username was
        /// saved.
        /// </summary>
        private void ReEnableAppSettings()
        {
            var loggedInUsername = this._propertyStorageRepository.Get("loggedInUsername").Value;
            if (string.IsNullOrEmpty(loggedInUsername))
            {
                return;
            }

            // Resuming VLD after the user is logged in
            if (this._accountInfoList.FirstOrDefault().Username.Equals(loggedInUsername))
            {
                var hkEnabled = this._propertyStorageRepository.Get("hkEnabled").Value;

                if (!string.IsNullOrEmpty(hkEnabled) && hkEnabled.Equals("true")) //Only for that users with HK/Health connect option enabled
                {
                    _vldSessionManagerService.StartVLDSession();
                }
            }

            // // Here we unsure that the flag hkEnabled is false, this change is here because we change the implementation of
            // // this flow from device to account this mean, that we need to sure that the flag hkEnabled is false, this way are a few changes
            // // to do in other screens the device is going to register that hkFlag is disabled and the account is going to be able to enabled it.
            if (!this._accountInfoList.FirstOrDefault().Username.Equals(loggedInUsername))
            {
                _propertyStorageRepository.SaveOrReplace(new PropertyStorage { Key = "hkEnabled", Value = "false" });
            }
        }

        /// <summary>
        /// Maps the benefit name to the home page, then writes four routes built from it. For
        /// example, a name not in the dashboard pair gives
        /// "/FitnessMasterDetailPage/CustomNavigationPage/SessionHomePage", and the feedback route
        /// adds "/UserFeedbackPage".
        /// </summary>
        private void SetHomePage(string benefitName)
        {
            const string sessionHomePage = "SessionHomePage";
            const string dashboardPage = "DashboardPage";
            // Only the two names listed get the dashboard. Null, empty, "None" and every other
            // value fall back to the session home page.
            var homePage = (benefitName == "HasSilverAndFit" || benefitName == "HasActiveAndFitOnDemand") ? dashboardPage : sessionHomePage;
            if (string.IsNullOrEmpty(benefitName) || benefitName == "None")
            {
                _fileLoggerService.Error("FitnessLoginPageViewModel.SetHomePage - benefitName is null, defaulting the user home page to sessionhomepage.");
            }
            this._applicationStore.Properties["USER_HOME_PAGE"] = homePage;
            this._applicationStore.Properties["NAVIGATION_KEY_ON_SUCCESSFUL_LOGIN"] = $"/FitnessMasterDetailPage/CustomNavigationPage/{homePage}";
            this._applicationStore.Properties["TERMS_PAGE_ACCEPT_NAVIGATE_PATH"] = $"/FitnessMasterDetailPage/CustomNavigationPage/{homePage}";
            this._applicationStore.Properties["USER_FEEDBACK_PAGE"] = $"/FitnessMasterDetailPage/CustomNavigationPage/{homePage}/UserFeedbackPage";
        }

        /// <summary>
        /// Adds the program and the current long date to the success event's properties before
        /// sending. Keys already in the dictionary keep their existing values.
        /// </summary>
        private void SendLoginSuccessfulEvent()
        {
            var properties = AnalyticEventProperties.FitnessLoginPage.LoginSuccessful;

            if (properties != null)
            {
                if (!properties.ContainsKey("Program"))
                {
                    properties.Add("Program", _fitnessAppMemberResponse.member?.BenefitAttributeName);
                }
                if (!properties.ContainsKey("Date"))
                {
                    properties.Add("Date", DateTime.Now.ToLongDateString());
                }
            }

            _analyticsService.SendEvent(EnumAnalyticEvent.CLICK_TAP, properties);
        }

        /// <summary>
        /// Tells the provisioning service which program the member belongs to by lower-case name.
        /// Benefit names outside the four cases leave MemberProgram unchanged.
        /// </summary>
        private void SetMemberProgramForConnect()
        {
            if (_fitnessAppMemberResponse.member == null)
            {
                return;
            }
            switch (_fitnessAppMemberResponse.member.BenefitAttributeName)
            {
                case "HasExerciseRewards":
                    _vldUserProvisioningService.MemberProgram = "exerciserewards";
                    break;
                case "HasActiveAndFit":
                    _vldUserProvisioningService.MemberProgram = "activeandfit";
                    break;
                case "HasHealthyRoads":
                    _vldUserProvisioningService.MemberProgram = "healthyroads";
                    break;
                case "HasSilverAndFit":
                    _vldUserProvisioningService.MemberProgram = "silverandfit";
                    break;
                default:
                    break;
            }
        }
    }
}
