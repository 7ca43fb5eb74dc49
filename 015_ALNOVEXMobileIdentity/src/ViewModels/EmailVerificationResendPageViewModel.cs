/*
 * Reuses the verification page's view model for the page shown after a link was sent. It changes
 * only the title, adds a Close command that goes back, and overrides ResendHandler so that a
 * resend does not navigate again.
 */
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
    /// Confirms that the link was sent; Resend sends it again and Close goes back.
    /// </summary>
    public class EmailVerificationResendPageViewModel : EmailVerificationPageViewModel
    {
        public ICommand CloseCommand { get; }

        public EmailVerificationResendPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IUserService userService,
            IIdentityModuleConfig identityModuleConfig) : base(navigationService, logger, eventAggregator, pageDialogService, userService, identityModuleConfig)
        {
            // Overwrites the title that the base constructor just set from EmailVerificationTitle.
            PageTitle = identityModuleConfig.CustomTextService.EmailVerificationResendTitle;
            CloseCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
        }

        /// <summary>
        /// Same call and error alert as the base, but success does nothing visible, so repeated
        /// resends leave the member here instead of pushing more resend pages.
        /// </summary>
        protected override async void ResendHandler()
        {
            var result = await _userService.ResendUserEmailAsync();
            if (result.HasError)
            {
                var resources = _identityModuleConfig.MobileIdentityAppResources;
                await _pageDialogService.DisplayAlertAsync(resources.LoginPage_alert_title_unexpected_errors,
                    resources.LoginPage_alert_message_unexpected_errors, resources.Global_alert_confirm_button);
            }
        }
    }
}
