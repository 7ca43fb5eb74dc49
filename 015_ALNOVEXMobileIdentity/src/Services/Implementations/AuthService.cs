/*
 * Signs users in against a remote identity service, keeps each signed-in account's tokens and
 * profile in a local account store, and signs users out again. Password logins post credentials,
 * then branch on the returned status: a completed login goes through HandleLoginAsync, which
 * writes the stored account and registers it with the account context. Forced password or
 * security-question steps hand back a token for the follow-up call. Biometric login finds a stored
 * account with the biometric flag on and replays its stored password through the matching password
 * login. Sign-out and biometric-setting changes arrive as aggregator events that the constructor
 * subscribes to and Dispose releases.
 */
using ALNOVEX.Mobile.Common.Services.CustomExceptions;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Models.Enums;
using ALNOVEX.Mobile.Common.Services.Models.Events;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileIdentity.IdentityProviders;
using APIMobileIdentity = ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Models.Enums;
using ALNOVEX.MobileIdentity.Models.IdentityProvider;
using ALNOVEX.MobileIdentity.Models.Service.Auth;
using ALNOVEX.MobileIdentity.Models.Service.Registration;
using ALNOVEX.MobileIdentity.Services.Interfaces;
using Plugin.Fingerprint.Abstractions;
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALNOVEX.MobileIdentity.Services.Implementations
{
    /// <summary>
    /// Holds strong event subscriptions for its whole lifetime, so Dispose must be called to
    /// release them; every stored account it touches lives under the single
    /// "ias_default_auth_service_" service key.
    /// </summary>
    public class AuthService : IAuthService, IDisposable
    {
        readonly IAPIRequestService _aPIRequestService;
        readonly IAccountService _accountService;
        readonly IAccountContext _accountContext;
        readonly IIdentityProvider _authProvider;
        readonly IFingerprint _fingerprintService;
        readonly IApplicationStore _applicationStore;
        readonly INavigationService _navigationService;
        readonly IPageDialogService _pageDialogService;
        readonly IEventAggregator _eventAggregator;
        readonly IIdentityModuleConfig _config;
        readonly ILogger _logger;

        private const string header_api_key = "X-API-Key";
        /// <summary>
        /// Kept so Dispose can unsubscribe the exact handler registered in the constructor.
        /// </summary>
        private SubscriptionToken _signOutEventSubscription { get; set; }
        /// <summary>
        /// Only assigned when biometric login is enabled in config; otherwise it stays null.
        /// </summary>
        private SubscriptionToken _biometricIdSettingEventSubscription { get; set; }

        string _api_key
        {
            get
            {
                // A missing key yields an empty string, so requests still carry the API key
                // header, just with an empty value.
                if (!_applicationStore.Properties.ContainsKey("identityModule_settings_identityProvider_api_key"))
                {
                    return string.Empty;
                }
                return _applicationStore.Properties["identityModule_settings_identityProvider_api_key"].ToString();
            }
        }

        string _authUrl
        {
            get
            {
                // Unlike _api_key, this indexer has no fallback and throws if the key is absent
                // from the store.
                return _applicationStore.Properties["identityModule_settings_identityProviderAuthUrl"].ToString();
            }
        }

        public AuthService(IAccountContext accountContext,
            IIdentityProvider authProvider,
            IFingerprint fingerprintService,
            IApplicationStore applicationStore,
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IAccountService accountService,
            IEventAggregator eventAggregator,
            IIdentityModuleConfig config,
            ILogger logger,
            IAPIRequestService aPIRequestService)
        {
            _aPIRequestService = aPIRequestService;
            _authProvider = authProvider;
            _accountService = accountService;
            _accountContext = accountContext;
            _fingerprintService = fingerprintService;
            _applicationStore = applicationStore;
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _eventAggregator = eventAggregator;
            _config = config;
            _logger = logger;

            // The third argument keeps a strong reference to this handler, and background-thread
            // delivery is why LogOut posts its UI work to the main thread.
            _signOutEventSubscription = _eventAggregator.GetEvent<SignOutEvent>()
                .Subscribe(SignOutEventHandler, ThreadOption.BackgroundThread, true);

            // The biometric setting event is subscribed only when the feature is on, and Dispose
            // checks the same flag before unsubscribing.
            if (config.IdentityModuleServiceControl.UseBiometricIdLogin)
            {
                _biometricIdSettingEventSubscription = _eventAggregator.GetEvent<BiometricIdSettingEvent>()
                    .Subscribe(BiometricIdSettingEventHandler, ThreadOption.BackgroundThread, true);
            }
        }

        /// <summary>
        /// A new dictionary is built on every access, so a changed API key in the application store
        /// is picked up by the next request.
        /// </summary>
        private IDictionary<string, string> Headers
        {
            get
            {
                return
                    new Dictionary<string, string>
                    {
                        { header_api_key, _api_key },
                        { "Accept", "application/json" }
                    };
            }
        }

        [Obsolete("Use AuthenticateV2Async. This will be removed in next version")]
        public async Task<AuthResult> AuthenticateAsync(string username, string password, bool? rememberMe = null)
        {

            // Assigned only inside the try; every catch returns, so code after the try block runs
            // only with a real provider response.
            IAuthResponse response;

            try
            {
                response = await _authProvider.AuthenticateAsync(new Dictionary<string, string>
                {
                    { "username", username},
                    { "password", password }
                });
            }
            catch (HttpRequestExceptionEx exResponse)
            {
                _logger.LogError(exResponse);

                // Known server error codes are compared without case; a missing status or any
                // other code falls through to the generic unexpected-exception result.
                if (exResponse.ResponseStatus != null)
                {
                    if (String.Equals(exResponse.ResponseStatus.ErrorCode, "LockedOutUser", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return new AuthFailureResult(EnumAuthResultCode.Login_LockedOutUser, exResponse.Message, exResponse.HttpStatusCode);
                    }
                    else if (String.Equals(exResponse.ResponseStatus.ErrorCode, "FailToGetToken", StringComparison.CurrentCultureIgnoreCase))
                    {
                        return new AuthFailureResult(EnumAuthResultCode.Login_InvalidCredentials, exResponse.Message, exResponse.HttpStatusCode);
                    }
                }

                return new AuthFailureResult(EnumAuthResultCode.Login_UnexpectedException, exResponse.Message, exResponse.HttpStatusCode);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);

                return new AuthFailureResult(EnumAuthResultCode.Login_UnexpectedException, ex.Message, HttpStatusCode.ExpectationFailed);
            }

            // Runs outside the try, so a response without expiration_date must carry a numeric
            // expires_in or double.Parse throws to the caller.
            var utcExpirationDate = GetTokenUtcExpirationDate(response);

            string authId = Guid.NewGuid().ToString();

            string firstName = string.Empty;
            string lastName = string.Empty;

            if (response.accountInfo != null)
            {
                firstName = response.accountInfo.firstName;
                lastName = response.accountInfo.lastName;
            }

            var propDic = new Dictionary<string, string>();

            propDic.Add("ias_access_token_expiration_", utcExpirationDate.ToString());

            if (!string.IsNullOrEmpty(response.refresh_token))
            {
                propDic.Add("ias_user_refresh_token_", response.refresh_token);
            }

            if (!string.IsNullOrEmpty(response.access_token))
            {
                propDic.Add("ias_access_token_", response.access_token);
            }

            // The plain password is stored on the account because the biometric path later reads
            // "ias_user_password_" back and replays it as a normal login.
            if (!string.IsNullOrEmpty(password))
            {
                propDic.Add("ias_user_password_", password);
            }

            if (!string.IsNullOrEmpty(firstName))
            {
                propDic.Add("ias_user_first_name_", firstName);
            }

            if (!string.IsNullOrEmpty(lastName))
            {
                propDic.Add("ias_user_last_name_", lastName);
            }

            propDic.Add("ias_user_authId", authId);

            var accInfo = await _accountService.GetAccountInfo("ias_default_auth_service_", username);

            bool isbiometricIdEnalbed = false;

            if (accInfo == null)
            {
                // A first-time account starts with biometric login off.
                propDic.Add("ias_biometricId_enabled_", false.ToString());
                await _accountService.StoreNewAccount("ias_default_auth_service_", username, propDic);
            }
            else
            {
                isbiometricIdEnalbed = accInfo.BiometricIdEnabled;
                propDic.Add("ias_biometricId_enabled_", accInfo.BiometricIdEnabled.ToString());
                // Clearing the stored error code lets the biometric path, which refuses any
                // account with a non-empty error code, use this account again.
                propDic.Add("ias_account_error_code_", string.Empty);
                await _accountService.UpdateAccount("ias_default_auth_service_", username, propDic);
            }

            _accountContext.RegisterAccountProperties(
                username,
                firstName,
                lastName,
                response.access_token,
                isbiometricIdEnalbed,
                utcExpirationDate,
                response.refresh_token,
                null,
                authId);

            return new AuthSuccessResult(EnumAuthResultCode.Login_Success);
        }

        [Obsolete("Use BiometricIdAuthenticateV2Async. This will be removed in next version")]
        public async Task<AuthResult> BiometricIdAuthenticateAsync(AuthenticationRequestConfiguration config)
        {

            // If the device has no usable biometric sensor, no stored account is looked up and the
            // method returns the not-supported result.
            if (await _fingerprintService.IsAvailableAsync(true))
            {
                var userAccountInfo = await GetUserWithBiometricIdEnalbed();

                if (userAccountInfo == null)
                {
                    return new AuthFailureResult(EnumAuthResultCode.BiometricIdLogin_NoUserAccountFound,
                        code: HttpStatusCode.ExpectationFailed);
                }

                // A stored error code blocks the biometric prompt entirely: the two known codes
                // map to their login failures and anything else maps to the unexpected-exception
                // result.
                if (!string.IsNullOrEmpty(userAccountInfo.ErrorCode))
                {
                    switch (userAccountInfo.ErrorCode)
                    {
                        case "ias_account_error_code_invalid_credential":
                            return new AuthFailureResult(EnumAuthResultCode.Login_InvalidCredentials, code: HttpStatusCode.ExpectationFailed);
                        case "ias_account_error_code_lockedout_user":
                            return new AuthFailureResult(EnumAuthResultCode.Login_LockedOutUser, code: HttpStatusCode.ExpectationFailed);
                        default:
                            return new AuthFailureResult(EnumAuthResultCode.Login_UnexpectedException, code: HttpStatusCode.ExpectationFailed);
                    }
                }

                var result = await _fingerprintService.AuthenticateAsync(config);

                if (result.Authenticated)
                {
                    // A successful scan only unlocks the stored password; the real sign-in is
                    // still a full server login, which also refreshes the stored tokens.
                    return await AuthenticateAsync(userAccountInfo.Username, userAccountInfo.Properties["ias_user_password_"], null);
                }

                if (result.Status == FingerprintAuthenticationResultStatus.Canceled)
                {
                    return new AuthFailureResult(EnumAuthResultCode.BiometricIdLogin_Canceled, code: HttpStatusCode.ExpectationFailed);
                }

                return new AuthFailureResult(EnumAuthResultCode.BiometricIdLogin_FallbackRequested, code: HttpStatusCode.ExpectationFailed);
            }

            return new AuthFailureResult(EnumAuthResultCode.BiometricIdLogin_TouchIdNotSupportedByDevice, code: HttpStatusCode.ExpectationFailed);
        }

        public async Task<LoginResult> AuthenticateV2Async(string username, string password, bool? rememberMe = null)
        {
            try
            {
                // A failed health check is reported as NoInternet, even when the device is online
                // but the service is down or returns a non-success status.
                if (!await IsConnectionHealthy())
                {
                    return new LoginResult(LoginStatus.NoInternet);
                }

                var actionUrl = "login";

                // Throws if "MOBILE_IDENTITY_BASE_URL" is missing from the store; the catch below
                // turns that into the default LoginResult.
                var requestUrl = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{actionUrl}";

                var response = await _aPIRequestService.PostAsync<APIMobileIdentity.LoginResponse, APIMobileIdentity.LoginRequest>(
                    requestUrl,
                    new APIMobileIdentity.LoginRequest() { Username = username, Password = password },
                    headers: Headers);


                // Both enforcement statuses return the server's token, which the caller must pass
                // to EnforcePasswordAsync or EnforceSecurityQuestionAsync to finish signing in.
                switch (response.Status)
                {
                    case LoginStatus.EnforcePassword:
                        return new LoginResult(response.Status, response.Token);
                    case LoginStatus.EnforceSecurityQuestion:
                        return new LoginResult(response.Status, response.Token);
                    case LoginStatus.LoggedIn:
                        // Only a LoggedIn status writes local account data; all other statuses
                        // return without touching the store or the account context.
                        await HandleLoginAsync(
                            username,
                            password,
                            response.AcccessToken,
                            response.AccountInfo.firstName,
                            response.AccountInfo.lastName,
                            response.ExpiresIn,
                            response.UtcExpirationDate,
                            response.RefreshToken);
                        return new LoginResult(LoginStatus.LoggedIn);
                    default:
                        return new LoginResult(response.Status);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
            }

            // Reached only after an exception was logged; the result then carries whatever status
            // LoginResult's parameterless constructor sets.
            return new LoginResult();
        }

        public async Task<LoginResult> BiometricIdAuthenticateV2Async(AuthenticationRequestConfiguration config)
        {
            // Checked before any device or store access, so a missing configuration fails fast
            // instead of reaching the fingerprint plugin.
            if (config == null)
                throw new ArgumentNullException(nameof(config));

            if (await _fingerprintService.IsAvailableAsync(true))
            {
                var userAccountInfo = await GetUserWithBiometricIdEnalbed();

                if (userAccountInfo == null)
                {
                    return new LoginResult(LoginStatus.BiometricLoginNoUserAccountFound);
                }

                // Mirrors the obsolete biometric path, but maps stored error codes to LoginStatus
                // values; an unknown code yields the default LoginResult.
                if (!string.IsNullOrEmpty(userAccountInfo.ErrorCode))
                {
                    switch (userAccountInfo.ErrorCode)
                    {
                        case "ias_account_error_code_invalid_credential":
                            return new LoginResult(LoginStatus.Invalid);
                        case "ias_account_error_code_lockedout_user":
                            return new LoginResult(LoginStatus.UserLocked);
                        default:
                            return new LoginResult();
                    }
                }

                var result = await _fingerprintService.AuthenticateAsync(config);

                if (result.Authenticated)
                {
                    // Replays through AuthenticateV2Async, so this call can still return
                    // NoInternet, EnforcePassword or EnforceSecurityQuestion from the server; the
                    // stored account must contain the "ias_user_password_" key or the indexer
                    // throws.
                    return await AuthenticateV2Async(userAccountInfo.Username, userAccountInfo.Properties["ias_user_password_"], null);
                }

                if (result.Status == FingerprintAuthenticationResultStatus.Canceled)
                {
                    return new LoginResult(LoginStatus.BiometricLoginCanceled);
                }

                // Any non-authenticated, non-canceled outcome, such as a failed scan, is treated
                // as a request to fall back to password entry.
                return new LoginResult(LoginStatus.BiometricLoginFallbackRequested);
            }

            return new LoginResult(LoginStatus.BiometricLoginTouchIdNotSupportedByDevice);
        }

        /// <summary>
        /// Every failure, whether a thrown request or a non-success status raised by
        /// EnsureSuccessStatusCode, collapses to false, so callers cannot tell a bad URL from no
        /// network.
        /// </summary>
        private async Task<bool> IsConnectionHealthy()
        {
            try
            {
                var actionUrl = "health";

                var requestUrl = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{actionUrl}";

                var response = await _aPIRequestService.GetAsync(requestUrl);

                response.EnsureSuccessStatusCode();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<EnforcePasswordResult> EnforcePasswordAsync(
            string username,
            string currentPassword,
            string newPassword,
            string confirmPassword,
            string alnovexToken)
        {
            try
            {
                if (!await IsConnectionHealthy())
                {
                    return new EnforcePasswordResult(EnforcePasswordStatus.NoInternet);
                }

                var actionUrl = "EnforcePassword";

                var requestUrl = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{actionUrl}";

                // Only the passwords and the token go to the server; username is used locally to
                // key the stored account after success.
                var response = await _aPIRequestService.PostAsync<APIMobileIdentity.EnforcePasswordResponse, APIMobileIdentity.EnforcePasswordRequest>(
                    requestUrl,
                    new APIMobileIdentity.EnforcePasswordRequest()
                    {
                        CurrentPassword = currentPassword,
                        NewPassword = newPassword,
                        ConfirmPassword = confirmPassword,
                        Token = alnovexToken,
                    }, headers: Headers);

                if (response.Status == EnforcePasswordStatus.LoggedIn)
                {
                    // The new password is stored, not the current one, so a later biometric replay
                    // signs in with the password that is now valid.
                    await HandleLoginAsync(
                        username,
                        newPassword,
                        response.AcccessToken,
                        response.AccountInfo.firstName,
                        response.AccountInfo.lastName,
                        response.ExpiresIn,
                        response.UtcExpirationDate,
                        response.RefreshToken);
                    return new EnforcePasswordResult(EnforcePasswordStatus.LoggedIn);
                }
                else if (response.Status == EnforcePasswordStatus.EnforceSecurityQuestion)
                {
                    // Leaves the status to the token constructor of the result, which the caller
                    // needs for the security-question step.
                    return new EnforcePasswordResult(response.Token);
                }

                return new EnforcePasswordResult(response.Status);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
            }

            return new EnforcePasswordResult();
        }

        public async Task<EnforceSecurityQuestionResult> EnforceSecurityQuestionAsync(
            string username,
            string password,
            string question,
            string answer,
            string token)
        {
            try
            {
                if (!await IsConnectionHealthy())
                {
                    return new EnforceSecurityQuestionResult(EnforceSecurityQStatus.NoInternet);
                }

                var actionUrl = "EnforceSecurityQuestion";

                var requestUrl = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{actionUrl}";

                // The username and password parameters are not sent; the token ties this request
                // to the earlier login, and the two values are kept only for local storage on
                // success.
                var response = await _aPIRequestService.PostAsync<APIMobileIdentity.EnforceSecurityQuestionResponse, APIMobileIdentity.EnforceSecurityQuestionRequest>(
                    requestUrl,
                    new APIMobileIdentity.EnforceSecurityQuestionRequest()
                    {
                        SecurityAnswer = answer,
                        SecurityQuestion = question,
                        Token = token
                    }, headers: Headers);

                if (response.Status == EnforceSecurityQStatus.LoggedIn)
                {
                    await HandleLoginAsync(
                        username,
                        password,
                        response.AcccessToken,
                        response.AccountInfo.firstName,
                        response.AccountInfo.lastName,
                        response.ExpiresIn,
                        response.UtcExpirationDate,
                        response.RefreshToken);
                    return new EnforceSecurityQuestionResult(EnforceSecurityQStatus.LoggedIn);
                }

                return new EnforceSecurityQuestionResult(response.Status);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
            }

            return new EnforceSecurityQuestionResult();
        }

        /// <summary>
        /// Shared by every V2 flow that ends in LoggedIn: it builds the property set, creates or
        /// updates the stored account, then registers the session in the account context, in that
        /// order.
        /// </summary>
        private async Task HandleLoginAsync(
            string username,
            string password,
            string accesstoken,
            string firstName,
            string lastName,
            int expireIn,
            DateTime? expiration,
            string refreshToken)
        {
            // Server-supplied expiration wins; otherwise now plus expireIn seconds, e.g. 3600
            // gives one hour from now in UTC.
            var utcExpirationDate = GetTokenUtcExpirationDate(expiration, expireIn);

            // A fresh id on every login, so each session stored in the account context carries its
            // own authId.
            string authId = Guid.NewGuid().ToString();

            var propDic = new Dictionary<string, string>();

            propDic.Add("ias_access_token_expiration_", utcExpirationDate.ToString());

            // Names are written only when both are non-null, and then only the non-empty ones, so
            // an earlier stored name is not overwritten with blanks.
            if (firstName != null && lastName != null)
            {
                if (!string.IsNullOrEmpty(firstName))
                {
                    propDic.Add("ias_user_first_name_", firstName);
                }

                if (!string.IsNullOrEmpty(lastName))
                {
                    propDic.Add("ias_user_last_name_", lastName);
                }
            }

            if (!string.IsNullOrEmpty(refreshToken))
            {
                propDic.Add("ias_user_refresh_token_", refreshToken);
            }

            if (!string.IsNullOrEmpty(accesstoken))
            {
                propDic.Add("ias_access_token_", accesstoken);
            }

            if (!string.IsNullOrEmpty(password))
            {
                propDic.Add("ias_user_password_", password);
            }

            propDic.Add("ias_user_authId", authId);

            var accInfo = await _accountService.GetAccountInfo("ias_default_auth_service_", username);

            bool isbiometricIdEnalbed = false;

            // New accounts start with biometric login off; existing ones keep their stored flag,
            // and their error code is cleared so a failed earlier state no longer blocks biometric
            // login.
            if (accInfo == null)
            {
                propDic.Add("ias_biometricId_enabled_", false.ToString());
                await _accountService.StoreNewAccount("ias_default_auth_service_", username, propDic);
            }
            else
            {
                isbiometricIdEnalbed = accInfo.BiometricIdEnabled;
                propDic.Add("ias_biometricId_enabled_", accInfo.BiometricIdEnabled.ToString());
                propDic.Add("ias_account_error_code_", string.Empty);
                await _accountService.UpdateAccount("ias_default_auth_service_", username, propDic);
            }

            // The account context gets the raw firstName and lastName even when they were null or
            // empty and were not stored.
            _accountContext.RegisterAccountProperties(
                username,
                firstName,
                lastName,
                accesstoken,
                isbiometricIdEnalbed,
                utcExpirationDate,
                refreshToken,
                null,
                authId);
        }


        /// <summary>
        /// Runs on a background thread because of the subscription option; being async void, any
        /// exception from LogOut is not returned to the publisher.
        /// </summary>
        public async void SignOutEventHandler(SignOutEventArgs args)
        {
            await LogOut(args.AlertTitle, args.AlertMessage);
        }

        public async Task LogOut(string alertTitle, string alertMessage)
        {
            // Must run before _accountContext.Clear, because CleanUpStoredAccounts reads the
            // current user name and biometric flag from the context.
            await CleanUpStoredAccounts();

            _accountContext.Clear();

            // Navigation is posted to the main thread and not awaited, so LogOut can return before
            // the logout page is shown.
            Device.BeginInvokeOnMainThread(() =>
            {
                _navigationService.NavigateAsync(_config.IdentityModuleNavigationKeyBag.NavigationKey_WhenSuccesfulLogout);
            });

            // An alert is shown when either the title or the message is non-empty; with both empty
            // only the navigation happens.
            if (!string.IsNullOrEmpty(alertMessage) || !string.IsNullOrEmpty(alertTitle))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    _pageDialogService.DisplayAlertAsync(alertTitle, alertMessage, _config.MobileIdentityAppResources.Global_alert_confirm_button);
                });
            }
        }

        public async Task InValidUserLogOut()
        {
            await CleanUpStoredAccounts();

            _accountContext.Clear();

            // Same cleanup and navigation order as LogOut, followed by a fixed not-eligible alert
            // from the configured custom text.
            Device.BeginInvokeOnMainThread(() =>
            {
                _navigationService.NavigateAsync(_config.IdentityModuleNavigationKeyBag.NavigationKey_WhenSuccesfulLogout);
            });

            var customAlert = _config.CustomTextService.NotEligible;

            Device.BeginInvokeOnMainThread(async () =>
            {
                // Reads the contact page key on the main thread; when the key is missing,
                // accepting the alert just closes it.
                var contactUsPage = _applicationStore.Properties.ContainsKey("CONTACT_US_PAGE") ? _applicationStore.Properties["CONTACT_US_PAGE"] : null;

                // The alert returns true for the Accept button, and only that choice leads to the
                // contact page.
                if (await _pageDialogService.DisplayAlertAsync(customAlert.Title, customAlert.Body, customAlert.Accept, customAlert.Decline))
                {
                    if (contactUsPage != null)
                    {
                        await _navigationService.NavigateAsync(contactUsPage.ToString());
                    }
                }
            });
        }

        public async void BiometricIdSettingEventHandler(BiometricIdSettingEventArgs args)
        {
            // Needs a signed-in user with a stored account, since accInfo is dereferenced without
            // a null check.
            var accInfo = await _accountService.GetAccountInfo("ias_default_auth_service_", _accountContext.UserName);

            accInfo.Properties["ias_biometricId_enabled_"] = args.isBiometricIdEnabled.ToString();

            // Writes the whole existing property set back with only the biometric flag changed, so
            // tokens and other stored values are kept.
            await _accountService
                .UpdateAccount("ias_default_auth_service_", _accountContext.UserName, accInfo.Properties);

            _accountContext.SetBiometricIdUse(args.isBiometricIdEnabled);
        }

        public async Task<AccountInfo> GetUserWithBiometricIdEnalbed()
        {
            // Only accounts stored under the default service key whose biometric flag is on are
            // considered.
            var accountsEnalbedBiometricId = (await _accountService.GetAllAccountInfoListAsync("ias_default_auth_service_")).Where(x => x.BiometricIdEnabled).ToList();

            AccountInfo user = null;

            // With zero matches the result is null; with one or more, the first in the order
            // returned by the account service is used, e.g. three enabled accounts yield the first
            // of those three.
            if (accountsEnalbedBiometricId.Count == 1)
            {
                user = accountsEnalbedBiometricId.First();
            }
            else if (accountsEnalbedBiometricId.Count > 1)
            {
                user = accountsEnalbedBiometricId.First();
            }

            return user;
        }

        public async Task<SecurityQuestionsResult> SecurityQuestionsAsync()
        {
            var actionUrl = "securityQuestions";

            // Built outside the try, so a missing base URL key throws to the caller instead of
            // becoming an error result.
            var requestUrl = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{actionUrl}";

            try
            {
                if (!await IsConnectionHealthy())
                {
                    // No network is reported as an error code with NotFound, not as an exception.
                    return new SecurityQuestionsResult(new Mobile.Common.Services.Models.ResponseStatus { ErrorCode = "No Internet" }, HttpStatusCode.NotFound);
                }

                var response = await _aPIRequestService.GetAsync<APIMobileIdentity.SecurityQuestionsResponse>(requestUrl, headers: Headers);

                // An empty or null question list is treated as a failure and returned with
                // BadRequest and a "no questions" error.
                if (response.SecurityQuestions != null && response.SecurityQuestions.Count > 0)
                {
                    return new SecurityQuestionsResult { SecurityQuestions = response.SecurityQuestions };
                }

                return new SecurityQuestionsResult(new Mobile.Common.Services.Models.ResponseStatus
                {
                    Errors = new List<Mobile.Common.Services.Models.ResponseError>()
                    {
                            new Mobile.Common.Services.Models.ResponseError(){ Message = "no questions" }
                    }
                }, HttpStatusCode.BadRequest);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);

                // Unexpected failures carry the exception message and stack trace back in the
                // result with ExpectationFailed.
                return new SecurityQuestionsResult(new Mobile.Common.Services.Models.ResponseStatus
                {
                    ErrorCode = "UnmanagedException",
                    Message = ex.Message,
                    StackTrace = ex.StackTrace,
                }, HttpStatusCode.ExpectationFailed);
            }
        }

        /// <summary>
        /// Keeps at most one stored account: the current user if their biometric flag is on, else
        /// the first stored biometric-enabled account, else none. For example, with users A and B
        /// stored and only B biometric-enabled, signing out A keeps B so biometric login still
        /// works.
        /// </summary>
        async Task CleanUpStoredAccounts()
        {
            if (_accountContext.BiometricIdEnabled)
            {
                await _accountService.DeleteAccountsExceptUser("ias_default_auth_service_", _accountContext.UserName);
                return;
            }

            var user = await GetUserWithBiometricIdEnalbed();

            if (user != null)
            {
                await _accountService.DeleteAccountsExceptUser("ias_default_auth_service_", user.Username);
            }
            else
            {
                await _accountService.DeleteAllAccounts("ias_default_auth_service_");
            }
        }

        /// <summary>
        /// Converts the int through a string only to reach double for AddSeconds; e.g. 1800 adds
        /// thirty minutes to the current UTC time.
        /// </summary>
        DateTime GetTokenUtcExpirationDate(DateTime? date, int expiresIn)
        {
            if (date.HasValue)
            {
                return date.Value;
            }
            return DateTime.UtcNow.AddSeconds(double.Parse(expiresIn.ToString()));
        }

        DateTime GetTokenUtcExpirationDate(IAuthResponse response)
        {
            if (response.expiration_date.HasValue)
            {
                return response.expiration_date.Value;
            }
            // expires_in is a string here, so it must parse as a number when the response has no
            // expiration date.
            return DateTime.UtcNow.AddSeconds(double.Parse(response.expires_in));
        }

        public void Dispose()
        {
            // Uses the same config flag as the constructor, so it unsubscribes only the biometric
            // subscription that was actually created.
            if (_config.IdentityModuleServiceControl.UseBiometricIdLogin)
            {
                _eventAggregator.GetEvent<BiometricIdSettingEvent>().Unsubscribe(_biometricIdSettingEventSubscription);
            }

            _eventAggregator.GetEvent<SignOutEvent>().Unsubscribe(_signOutEventSubscription);
        }
    }
}
