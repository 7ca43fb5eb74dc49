/*
 * Registration step that checks an eligibility id with the registration service. On success it
 * copies the returned token and client id into the shared context and moves on to the email step.
 * If the call fails, the not-eligible dialog is shown and the user stays on the page. A busy flag
 * blocks a second tap while the call is running.
 */
using ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Services.Interfaces;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Windows.Input;

namespace ALNOVEX.MobileIdentity.ViewModels
{
    /// <summary>
    /// Registration step asked for when more information is needed: the member's eligibility id is
    /// verified, then the email step follows with the token the verification gives.
    /// </summary>
    public class Registration_EligibilityIdViewModel : RegistrationStepViewModel
    {
        private readonly IRegistrationService _registrationService;
        private bool _isBusy;

        private string _eligibilityId;
        public string EligibilityId
        {
            get => _eligibilityId;
            set => SetProperty(ref _eligibilityId, value);
        }

        private bool _isEligibilityIdValid;
        public bool IsEligibilityIdValid
        {
            get => _isEligibilityIdValid;
            set => SetProperty(ref _isEligibilityIdValid, value);
        }

        public ICommand Next { get; }

        /// <summary>
        /// Exposes the base CancelCommand under the name Cancel, so the page can bind to that name.
        /// </summary>
        public ICommand Cancel => CancelCommand;

        public Registration_EligibilityIdViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IIdentityModuleConfig identityModuleConfig,
            IRegistrationService registrationService) : base(navigationService, logger, eventAggregator, pageDialogService, identityModuleConfig)
        {
            _registrationService = registrationService;
            Next = new DelegateCommand(NextHandler);
        }

        private async void NextHandler()
        {
            // The valid flag is set from outside this view model and is not computed here. If the
            // id is not valid, or a request is still running, the tap is ignored.
            if (!IsEligibilityIdValid || _isBusy)
            {
                return;
            }
            _isBusy = true;
            try
            {
                // Sends the token already held in the context. The result is cast with as, so a
                // response of any other type becomes null.
                var response = await _registrationService.UserVerify(new PostUserVerification
                {
                    EligibilityId = EligibilityId,
                    Token = Context.Token
                }) as PostUserVerificationDto;
                // Each value is replaced only when the response supplies one. For example, a null
                // response keeps Context.Token and Context.ClientId unchanged, and navigation to
                // the email step still goes ahead.
                Context.Token = response?.UserVerification?.Token ?? Context.Token;
                Context.ClientId = response?.UserVerification?.ClientId ?? Context.ClientId;
                NavigateToStep("Registration_EligibilityId", "Registration_Email");
            }
            catch (Exception)
            {
                // Every exception, whatever its cause, is shown to the user as the not-eligible
                // message.
                var dialogText = _identityModuleConfig.CustomTextService.NotEligible;
                await _pageDialogService.DisplayAlertAsync(dialogText.Title, dialogText.Body, _identityModuleConfig.MobileIdentityAppResources.Global_alert_confirm_button);
            }
            // This line is reached after both success and failure, so the button works again in
            // either case.
            _isBusy = false;
        }
    }
}
