/*
 * Collects the registration username, password and confirmation, checks them, and hands them to
 * the shared registration context. A submit tap runs the local password and confirmation
 * validators. It then shows the text for the first failing rule, taken from the module's custom
 * text service, in a fixed order: blank username, password, confirmation, then the server's
 * username check. Only when all of these pass are the three values copied into Context and the
 * flow moved on to the security question step.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Validation;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System.Windows.Input;

namespace ALNOVEX.MobileIdentity.ViewModels
{
    /// <summary>
    /// Registration step: the username (checked with the server), the password and its confirmation, then the
    /// security question.
    /// </summary>
    public class Registration_UserNameViewModel : RegistrationStepViewModel
    {
        /// <summary>
        /// Built once in the constructor. It asks the server's usernameValidation address whether a
        /// name is free.
        /// </summary>
        private readonly UsernameValidator _usernameValidator;
        /// <summary>
        /// Stays true for the whole of a submit, so taps made while its awaits are pending are
        /// dropped.
        /// </summary>
        private bool _isBusy;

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

        private string _confirmPassword;
        public string ConfirmPassword
        {
            get => _confirmPassword;
            set => SetProperty(ref _confirmPassword, value);
        }

        private string _errorMessage;
        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        public string PasswordRequirement { get; }

        public ICommand SubmitTappedCommand { get; }

        public Registration_UserNameViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IIdentityModuleConfig identityModuleConfig,
            IAPIRequestService apiRequestService,
            IApplicationStore applicationStore) : base(navigationService, logger, eventAggregator, pageDialogService, identityModuleConfig)
        {
            // The address is the app store's MOBILE_IDENTITY_BASE_URL value with
            // /usernameValidation appended. It is read once, when this view model is built.
            _usernameValidator = new UsernameValidator(apiRequestService, eventAggregator, $"{applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/usernameValidation");
            PasswordRequirement = identityModuleConfig.CustomTextService.PasswordRequirement;
            SubmitTappedCommand = new DelegateCommand(SubmitHandler);
        }

        private async void SubmitHandler()
        {
            // Re-entry guard: a second tap during the server call returns at once instead of
            // running the chain twice.
            if (_isBusy)
            {
                return;
            }
            _isBusy = true;
            var texts = _identityModuleConfig.CustomTextService;
            // Both validators run on every tap, even when the username is blank, and null fields
            // are checked as empty strings. The confirmation validator is given Password so it can
            // compare the two.
            var password = await new PasswordValidator().ValidateAsync(Password ?? string.Empty);
            var confirm = await new ConfirmPasswordValidator { Password = Password }.ValidateAsync(ConfirmPassword ?? string.Empty);
            // The else-if chain shows only the first failure. The server is asked about the
            // username only after the local checks pass, so a bad password costs no request.
            // Example: a blank username with a bad password shows just the blank-username text.
            if (string.IsNullOrWhiteSpace(Username))
            {
                ErrorMessage = texts.UsernameBlankErrorMessage;
            }
            else if (!password.IsValid)
            {
                // A null or empty password picks the blank text. Any other failing value,
                // including whitespace only, picks the invalid text.
                ErrorMessage = string.IsNullOrEmpty(Password) ? texts.PasswordBlankErrorMessage : texts.PasswordInvalidErrorMessage;
            }
            else if (!confirm.IsValid)
            {
                ErrorMessage = string.IsNullOrEmpty(ConfirmPassword) ? texts.ConfirmPasswordBlankErrorMessage : texts.ConfirmPasswordInvalidErrorMessage;
            }
            else if (!(await _usernameValidator.ValidateAsync(Username)).IsValid)
            {
                ErrorMessage = texts.UsernameTakenErrorMessage;
            }
            else
            {
                // Clears a message left by an earlier failed tap.
                ErrorMessage = null;
                // Context is written only here, after every check has passed, so this view model
                // never passes on values that failed.
                Context.Username = Username;
                Context.Password = Password;
                Context.ConfirmPassword = ConfirmPassword;
                NavigateToStep("Registration_UserName", "Registration_SecurityQuestion");
            }
            // Reset after the whole chain, including any server call, has finished, so the next
            // tap is accepted.
            _isBusy = false;
        }
    }
}
