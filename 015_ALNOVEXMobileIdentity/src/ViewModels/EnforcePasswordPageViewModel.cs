/*
 * Handles the forced password change after sign-in, using the PasswordPageViewModel fields.
 * SubmitAsync calls IAuthService.EnforcePasswordAsync and acts on the status: it goes into the
 * app, moves on to the security-question step, marks the current password wrong, raises a
 * network-error event or shows the generic alert. Logout only publishes SignOutEvent and leaves
 * the sign-out itself to whatever subscribes.
 */
using ALNOVEX.Mobile.Common.Services.Models.Events;
using ALNOVEX.Mobile.Events;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Models.Enums;
using ALNOVEX.MobileIdentity.Services.Interfaces;
using ALNOVEX.MobileIdentity.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ALNOVEX.MobileIdentity.ViewModels
{
    /// <summary>
    /// Shown when sign-in answers EnforcePassword: the member must set a new password, with the
    /// Username and Token passed by the login page.
    /// </summary>
    public class EnforcePasswordPageViewModel : PasswordPageViewModel
    {
        private readonly IAuthService _authService;
        private string _username;
        private string _token;

        public string PageTitle { get; }

        public ICommand LogoutTappedCommand { get; }

        public EnforcePasswordPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IIdentityModuleConfig identityModuleConfig,
            IAuthService authService) : base(navigationService, logger, eventAggregator, pageDialogService, identityModuleConfig)
        {
            _authService = authService;
            PageTitle = identityModuleConfig.CustomTextService.EnforcePasswordLabel;
            LogoutTappedCommand = new DelegateCommand(() => _eventAggregator.GetEvent<SignOutEvent>().Publish(new SignOutEventArgs()));
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Kept only in fields and sent unchanged by SubmitAsync, so both must arrive with the
            // navigation.
            _username = parameters.GetValue<string>("Username");
            _token = parameters.GetValue<string>("Token");
        }

        protected override async Task SubmitAsync()
        {
            var result = await _authService.EnforcePasswordAsync(_username, CurrentPassword, Password, ConfirmPassword, _token);
            switch (result.Status)
            {
                case EnforcePasswordStatus.LoggedIn:
                    await _navigationService.NavigateAsync(_identityModuleConfig.IdentityModuleNavigationKeyBag.NavigationKey_WhenSuccesfulLogin);
                    break;
                // The new Password, not the current one, is handed on together with the fresh
                // token from the result, because the next page sends all three to
                // EnforceSecurityQuestionAsync.
                case EnforcePasswordStatus.EnforceSecurityQuestion:
                    var parameters = new NavigationParameters();
                    parameters.Add("Username", _username);
                    parameters.Add("Password", Password);
                    parameters.Add("Token", result.Token);
                    // Navigates by a literal page name instead of a key from
                    // IdentityModuleNavigationKeyBag.
                    await _navigationService.NavigateAsync("EnforceSecurityQuestionPage", parameters);
                    break;
                case EnforcePasswordStatus.InvalidCurrentPassword:
                    PasswordStatus = EnumPasswordFieldStatus.incorrect;
                    break;
                // Network failure is reported through the event aggregator instead of an alert
                // here.
                case EnforcePasswordStatus.NoInternet:
                    _eventAggregator.GetEvent<NetworkErrorEvent>().Publish(new NetworkErrorEventArgs());
                    break;
                // Also covers Error, the status of a default-constructed EnforcePasswordResult.
                default:
                    await ShowUnexpectedErrorAsync();
                    break;
            }
        }
    }
}

