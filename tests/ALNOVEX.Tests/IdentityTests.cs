/*
 * Tests sign-in against a local server that serves a health check at /health and one configurable
 * login reply for every other path. The app is started with the identity base URL and auth URL
 * pointed at that server. The AuthService tests call AuthenticateV2Async directly, then check the
 * account context, the stored account and the posted body. The login page tests run the login
 * command on the phone's UI loop, then wait for a navigation or for the alert text taken from the
 * module's resources. IdentityStepsTests covers the validators and the registration email step
 * without a server or phone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ALNOVEX.Mobile.Common.Services.Services.Implementations;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Models.Enums;
using ALNOVEX.MobileIdentity.Models.Service.Registration;
using ALNOVEX.MobileIdentity.Services.Implementations;
using ALNOVEX.MobileIdentity.Validation;
using ALNOVEX.MobileIdentity.ViewModels;
using FluentValidation;
using Prism.AppModel;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using StandIn.Device;
using Xunit;

namespace ALNOVEX.Tests
{
    public class IdentityTests : IDisposable
    {
        /// <summary>
        /// A successful reply with access token at, a one-hour expiry, a refresh token and the
        /// account's names, which the success test reads back from the context.
        /// </summary>
        const string LoggedIn = "{\"Status\":\"LoggedIn\",\"AcccessToken\":\"at\",\"ExpiresIn\":3600,\"RefreshToken\":\"rt\",\"AccountInfo\":{\"firstName\":\"Ann\",\"lastName\":\"Lee\"}}";

        readonly LocalServer _server;
        readonly Phone _phone;
        readonly AccountContext _context = new AccountContext(null);
        readonly Fake<IAccountService> _accounts = Fake<IAccountService>.Create();
        readonly Fake<INavigationService> _navigation = Fake<INavigationService>.Create();
        readonly IdentityModuleConfig _config = new IdentityModuleConfig();
        /// <summary>
        /// Read on each /health request: false turns the reply into 503.
        /// </summary>
        bool _healthy = true;
        /// <summary>
        /// Returned for every path other than /health; tests replace it before signing in.
        /// </summary>
        string _loginReply = LoggedIn;

        public IdentityTests()
        {
            _server = new LocalServer(r => r.Path == "/health" ? (_healthy ? 200 : 503, "") : (200, _loginReply));
            // As App.RegisterAppSettings sets them, pointed at the local server.
            _phone = TestPhone.StartApp(new Dictionary<string, object>
            {
                { "MOBILE_IDENTITY_BASE_URL", _server.BaseUrl },
                { "identityModule_settings_identityProvider_api_key", "key" },
                { "identityModule_settings_identityProviderAuthUrl", _server.BaseUrl + "/authenticate" }
            });
            ((IdentityModuleNavigationKeyBag)_config.IdentityModuleNavigationKeyBag).NavigationKey_WhenSuccesfulLogin = "/Home";
        }

        public void Dispose() => _server.Dispose();

        /// <summary>
        /// A new AuthService for each call, sharing the test's context, navigation fake and account
        /// fake so their state can be checked afterwards.
        /// </summary>
        AuthService Auth() => new AuthService(_context, null, null, new ApplicationStore(), _navigation.Object, new PageDialogService(),
            _accounts.Object, new EventAggregator(), _config, Fake<ILogger>.Create().Object, new APIRequestService());

        /// <summary>
        /// Each login page gets its own AuthService; the username and password are set as if typed.
        /// </summary>
        LoginPageViewModelV2 Login(string username, string password) => new LoginPageViewModelV2(_navigation.Object, null, new EventAggregator(),
            new PageDialogService(), Auth(), null, new ApplicationStore(), null, null, _config, UserDialogs.Instance, null, Fake<ILogger>.Create().Object)
        {
            Username = username,
            Password = password
        };

        [Fact]
        public async Task Authenticate_Success_StoresTheAccountAndFillsTheContext()
        {
            var result = await Auth().AuthenticateV2Async("member", "secret123");

            Assert.Equal(LoginStatus.LoggedIn, result.Status);
            Assert.Equal("at", _context.AccessToken);
            Assert.Equal("Ann", _context.FirstName);
            // The expiry comes from ExpiresIn 3600, so it lies about an hour ahead of now.
            Assert.True(_context.TokenUtcExpirationDate > DateTime.UtcNow);
            Assert.Contains(_accounts.Calls, c => c.Name == "StoreNewAccount" && (string)c.Args[1] == "member");
            // The body posted to /login carries the password as typed.
            Assert.Contains("\"Password\":\"secret123\"", _server.Requests.Single(r => r.Path == "/login").Body);
        }

        [Theory]
        [InlineData("Invalid", LoginStatus.Invalid, null)]
        [InlineData("EnforcePassword", LoginStatus.EnforcePassword, "t1")]
        public async Task Authenticate_OtherStatus_IsPassedOnWithoutSigningIn(string status, LoginStatus expected, string token)
        {
            // Each row replies with the given status and token t1; the test expects the token to
            // be passed on only for EnforcePassword, and no access token in either case.
            _loginReply = "{\"Status\":\"" + status + "\",\"Token\":\"t1\"}";

            var result = await Auth().AuthenticateV2Async("member", "wrong123");

            Assert.Equal(expected, result.Status);
            Assert.Equal(token, result.Token);
            Assert.Null(_context.AccessToken);
        }

        [Fact]
        public async Task Authenticate_HealthCheckFails_IsNoInternetWithoutLogin()
        {
            // A 503 from /health: the test expects NoInternet and no request to /login at all.
            _healthy = false;

            var result = await Auth().AuthenticateV2Async("member", "secret123");

            Assert.Equal(LoginStatus.NoInternet, result.Status);
            Assert.DoesNotContain(_server.Requests, r => r.Path == "/login");
        }

        [Fact]
        public void LoginPage_Success_GoesToTheLoginKey()
        {
            var login = Login("member", "secret123");

            // Runs the command on the phone's UI loop, as a tap would.
            _phone.Loop.Invoke(() => login.LoginTappedCommand.Execute(null));

            Until(() => _navigation.Calls.Any());
            Assert.Equal("/Home", _navigation.Calls[0].Args[0]);
        }

        /// <summary>
        /// The third row has a successful login reply but a failing health check, so it expects the
        /// no-internet alert.
        /// </summary>
        [Theory]
        [InlineData("Invalid", true, "LoginPage_alert_message_invalid_credentials")]
        [InlineData("UserLocked", true, "LoginPage_alert_message_lockedoutUser_errors")]
        [InlineData("LoggedIn", false, "LoginPage_alert_message_no_internet_connection")]
        public void LoginPage_Failure_ShowsItsAlert(string status, bool healthy, string message)
        {
            _loginReply = "{\"Status\":\"" + status + "\"}";
            _healthy = healthy;
            var login = Login("member", "wrong123");

            _phone.Loop.Invoke(() => login.LoginTappedCommand.Execute(null));

            // Passes once the screen shows the resource text for the expected alert.
            _phone.Wait(Text(message), 10);
            Assert.Empty(_navigation.Calls);
        }

        [Fact]
        public void LoginPage_EmptyPassword_AlertsWithoutACall()
        {
            var login = Login("member", "");

            _phone.Loop.Invoke(() => login.LoginTappedCommand.Execute(null));

            _phone.Wait(Text("LoginPage_alert_message_credentials_required"), 10);
            // An empty password is rejected before any request, the health check included.
            Assert.Empty(_server.Requests);
        }

        /// <summary>
        /// Reads the alert text by property name from the module's resources, so the tests follow
        /// whatever text those resources hold.
        /// </summary>
        string Text(string resource) => (string)typeof(IIdentityModuleAppResources).GetProperty(resource).GetValue(_config.MobileIdentityAppResources);

        /// <summary>
        /// Polls every 20 ms and gives up silently after 10 seconds, leaving the failure to the
        /// next assertion.
        /// </summary>
        static void Until(Func<bool> condition)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (!condition() && DateTime.UtcNow < end)
                Thread.Sleep(20);
        }
    }

    /// <summary>Validators and registration steps: no server or phone needed.</summary>
    public class IdentityStepsTests
    {
        /// <summary>
        /// Records each navigation call so the registration step's target and parameters can be
        /// read back.
        /// </summary>
        readonly Fake<INavigationService> _navigation = Fake<INavigationService>.Create();

        /// <summary>
        /// Returns the first error's code, or null when the input is valid; .Result blocks until
        /// the asynchronous validation completes.
        /// </summary>
        static string Code(IValidator<string> validator, string input) => validator.ValidateAsync(input).Result.Errors.FirstOrDefault()?.ErrorCode;

        [Theory]
        [InlineData("", "Empty")]
        [InlineData("letters", "WrongFormat")]
        [InlineData("secret123", null)]
        public void PasswordValidator_Codes(string input, string code)
        {
            // The rows expect Empty for "", WrongFormat for letters only, and no error for
            // secret123.
            Assert.Equal(code, Code(new PasswordValidator(), input));
        }

        [Theory]
        [InlineData("", "Empty")]
        [InlineData("secret124", "NotMatch")]
        [InlineData("secret123", null)]
        public void ConfirmPasswordValidator_Codes(string input, string code)
        {
            // The confirmation is compared with the Password property: a different value gives
            // NotMatch.
            Assert.Equal(code, Code(new ConfirmPasswordValidator { Password = "secret123" }, input));
        }

        [Theory]
        [InlineData("", null)]
        [InlineData("5551234567", "WrongFormat")]
        public void PhoneValidator_IsOptionalButMasked(string input, string code)
        {
            // An empty phone passes, while ten bare digits give WrongFormat.
            Assert.Equal(code, Code(new PhoneValidator(), input));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RegistrationEmail_OnlyAValidEmailMovesOnWithTheContext(bool valid)
        {
            // IsEmailValid is set directly instead of being derived from Email, so it alone
            // decides whether the step moves on.
            var step = new Registration_EmailViewModel(_navigation.Object, null, new EventAggregator(), null, new IdentityModuleConfig())
            {
                Email = "member@example.com",
                Phone = "(555)-123-4567",
                IsEmailValid = valid
            };

            step.SubmitTappedCommand.Execute(null);

            if (!valid)
            {
                Assert.Empty(_navigation.Calls);
                return;
            }
            // Exactly one navigation is expected: its arguments are the target page name and the
            // parameters holding the registration context.
            var (name, args) = _navigation.Calls.Single();
            var context = (RegistrationContext)((INavigationParameters)args[1])["RegistrationContext"];
            Assert.Equal("Registration_UserName", args[0]);
            Assert.Equal("member@example.com", context.Email);
            Assert.Equal("(555)-123-4567", context.Phone);
            // The context records the page it was sent from.
            Assert.Equal("Registration_Email", context.CurrentPage);
        }
    }
}
