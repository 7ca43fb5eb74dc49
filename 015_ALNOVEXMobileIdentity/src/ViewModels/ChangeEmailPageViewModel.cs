/*
 * Backs the page where a signed-in member replaces the account email. On arrival it fetches the
 * current address. Submitting sends the new address and the password through IUserService and
 * turns the reply into field statuses, an error alert or a success state. IsNewEmailAddressValid
 * and IsPasswordValid are only read in this class, so they must be set from outside it before a
 * submit does anything.
 */
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Models.Enums;
using ALNOVEX.MobileIdentity.Services.Interfaces;
using ALNOVEX.MobileIdentity.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System.Windows.Input;

namespace ALNOVEX.MobileIdentity.ViewModels
{
    /// <summary>
    /// Shows the member's email and changes it after the password is given.
    /// </summary>
    public class ChangeEmailPageViewModel : ViewModelBase
    {
        private readonly IUserService _userService;
        private readonly IIdentityModuleConfig _identityModuleConfig;
        /// <summary>
        /// Blocks a second submit while a request is running; it is not exposed to the view.
        /// </summary>
        private bool _isBusy;

        private string _currentEmailAddress;
        public string CurrentEmailAddress
        {
            get => _currentEmailAddress;
            set => SetProperty(ref _currentEmailAddress, value);
        }

        private string _newEmailAddress;
        public string NewEmailAddress
        {
            get => _newEmailAddress;
            set => SetProperty(ref _newEmailAddress, value);
        }

        private string _password;
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        /// <summary>
        /// Set true after a successful change and never set back to false in this class.
        /// </summary>
        private bool _isEmailUpdated;
        public bool IsEmailUpdated
        {
            get => _isEmailUpdated;
            set => SetProperty(ref _isEmailUpdated, value);
        }

        private string _newEmailErrorMessage;
        public string NewEmailErrorMessage
        {
            get => _newEmailErrorMessage;
            set => SetProperty(ref _newEmailErrorMessage, value);
        }

        private FieldChangeStatus _newEmailStatus;
        public FieldChangeStatus NewEmailStatus
        {
            get => _newEmailStatus;
            set => SetProperty(ref _newEmailStatus, value);
        }

        /// <summary>
        /// Only read by SubmitHandler; nothing in this class assigns it, and the same holds for
        /// IsPasswordValid.
        /// </summary>
        private bool _isNewEmailAddressValid;
        public bool IsNewEmailAddressValid
        {
            get => _isNewEmailAddressValid;
            set => SetProperty(ref _isNewEmailAddressValid, value);
        }

        private bool _isPasswordValid;
        public bool IsPasswordValid
        {
            get => _isPasswordValid;
            set => SetProperty(ref _isPasswordValid, value);
        }

        private EnumPasswordFieldStatus _passwordStatus;
        public EnumPasswordFieldStatus PasswordStatus
        {
            get => _passwordStatus;
            set => SetProperty(ref _passwordStatus, value);
        }

        public ICommand BackTappedCommand { get; }

        public ICommand SubmitTappedCommand { get; }

        public ChangeEmailPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IUserService userService,
            IIdentityModuleConfig identityModuleConfig) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _userService = userService;
            _identityModuleConfig = identityModuleConfig;
            // Back only pops the navigation stack; nothing typed is kept.
            BackTappedCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            SubmitTappedCommand = new DelegateCommand(SubmitHandler);
        }

        /// <summary>
        /// If the lookup reports an error, CurrentEmailAddress keeps its earlier value (null on a
        /// first visit) and no alert is shown.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            var result = await _userService.GetEmailAddressAsync();
            if (!result.HasError)
            {
                CurrentEmailAddress = result.Email;
            }
        }

        /// <summary>
        /// Statuses are set back to reset first, so the same outcome twice still reaches the fields.
        /// </summary>
        private async void SubmitHandler()
        {
            // A tap is silently ignored unless both fields are valid and no request is running.
            if (!IsNewEmailAddressValid || !IsPasswordValid || _isBusy)
            {
                return;
            }
            _isBusy = true;
            var result = await _userService.UpdateMemberEmailAddress(NewEmailAddress, Password);
            NewEmailStatus = FieldChangeStatus.reset;
            PasswordStatus = EnumPasswordFieldStatus.reset;
            // Error and NotAuthorized get the same generic alert as a transport failure
            // (HasError), and neither field is marked.
            if (result.HasError || result.Status == EmailStatus.Error || result.Status == EmailStatus.NotAuthorized)
            {
                var resources = _identityModuleConfig.MobileIdentityAppResources;
                await _pageDialogService.DisplayAlertAsync(resources.LoginPage_alert_title_unexpected_errors,
                    resources.LoginPage_alert_message_unexpected_errors, resources.Global_alert_confirm_button);
            }
            else if (result.Status == EmailStatus.InvalidPassword)
            {
                // Only the password field is flagged; the new email stays as typed.
                PasswordStatus = EnumPasswordFieldStatus.incorrect;
            }
            else if (result.Status == EmailStatus.InvalidEmail)
            {
                NewEmailErrorMessage = _identityModuleConfig.CustomTextService.EmailInvalidErrorMessage;
                NewEmailStatus = FieldChangeStatus.incorrect;
            }
            else
            {
                // Any remaining status counts as success, so the shown address is updated locally
                // without fetching it again.
                CurrentEmailAddress = NewEmailAddress;
                IsEmailUpdated = true;
                PasswordStatus = EnumPasswordFieldStatus.changed;
                NewEmailStatus = FieldChangeStatus.changed;
            }
            // Cleared after every branch, so the next valid tap is accepted.
            _isBusy = false;
        }
    }
}
