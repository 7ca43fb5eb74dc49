/*
 * Backs the page that asks a member to verify the email and shows the address returned by
 * GetUserEmailStatus. Its commands resend the verification email and move on to the resend page,
 * skip to the post-login destination, or open the change-email page. The services are protected,
 * PageTitle has a protected setter and ResendHandler is virtual, so
 * EmailVerificationResendPageViewModel can reuse the flow with its own title and resend behavior.
 */
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Services.Interfaces;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System.Windows.Input;

namespace ALNOVEX.MobileIdentity.ViewModels
{
    /// <summary>
    /// Asks the member to verify the email: resend the link, change the email or skip.
    /// </summary>
    public class EmailVerificationPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Protected so the resend subclass can call the same service and read the same config.
        /// </summary>
        protected IUserService _userService { get; }
        protected IIdentityModuleConfig _identityModuleConfig { get; }

        private string _currentEmailAddress;
        public string CurrentEmailAddress
        {
            get => _currentEmailAddress;
            set => SetProperty(ref _currentEmailAddress, value);
        }

        public string PageTitle { get; protected set; }

        public string Image_shield_lock { get; }

        /// <summary>
        /// Getter-only, so only this class's initializer or constructor can set it; as written, the
        /// change-email button is always offered.
        /// </summary>
        public bool ShowChangeEmailButton { get; } = true;

        public ICommand SubmitTappedCommand { get; }

        public ICommand SkipCommand { get; }

        public ICommand UpdateEmailCommand { get; }

        public EmailVerificationPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IUserService userService,
            IIdentityModuleConfig identityModuleConfig) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _userService = userService;
            _identityModuleConfig = identityModuleConfig;
            // Set here first; the resend subclass overwrites it after this constructor has run.
            PageTitle = identityModuleConfig.CustomTextService.EmailVerificationTitle;
            Image_shield_lock = identityModuleConfig.MobileIdentityAppResources.Image_shield_lock;
            SubmitTappedCommand = new DelegateCommand(ResendHandler);
            // Skip uses the same navigation key as a successful login, so the member goes on
            // without verifying.
            SkipCommand = new DelegateCommand(async () =>
                await _navigationService.NavigateAsync(_identityModuleConfig.IdentityModuleNavigationKeyBag.NavigationKey_WhenSuccesfulLogin));
            UpdateEmailCommand = new DelegateCommand(async () =>
                await _navigationService.NavigateAsync(_identityModuleConfig.IdentityModuleNavigationKeyBag.NavigationKey_ChangeEmailPage));
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only Email is read from the status; Enabled and Verified are ignored, and on error
            // the address stays unset.
            var status = await _userService.GetUserEmailStatus();
            if (!status.HasError)
            {
                CurrentEmailAddress = status.Email;
            }
        }

        /// <summary>
        /// Sends the verification link again; success goes on to the resend page.
        /// </summary>
        protected virtual async void ResendHandler()
        {
            var result = await _userService.ResendUserEmailAsync();
            if (result.HasError)
            {
                var resources = _identityModuleConfig.MobileIdentityAppResources;
                await _pageDialogService.DisplayAlertAsync(resources.LoginPage_alert_title_unexpected_errors,
                    resources.LoginPage_alert_message_unexpected_errors, resources.Global_alert_confirm_button);
                // Returning here keeps the member on this page after a failed resend.
                return;
            }
            await _navigationService.NavigateAsync(_identityModuleConfig.IdentityModuleNavigationKeyBag.NavigationKey_EmailVerificationResendPage);
        }
    }
}
