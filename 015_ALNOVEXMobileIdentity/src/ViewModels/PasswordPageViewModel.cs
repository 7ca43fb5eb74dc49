/*
 * Base view model for password pages. Each subclass supplies SubmitAsync, and the shared submit
 * command calls it only when all three valid flags are true and no submit is already running.
 * Every accepted tap first sets PasswordStatus to reset. The unexpected-error alert reuses the
 * login page texts from the configuration.
 */
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.MobileIdentity.Models.Configuration;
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
    /// Fields shared by the change-password and enforce-password pages: the current, new and
    /// confirmed password and their valid flags, which the input fields set.
    /// </summary>
    public abstract class PasswordPageViewModel : ViewModelBase
    {
        protected IIdentityModuleConfig _identityModuleConfig { get; }

        /// <summary>
        /// Stops a second tap while SubmitAsync is being awaited. It is protected so subclasses can
        /// read or set it.
        /// </summary>
        protected bool _isBusy;

        private string _currentPassword;
        public string CurrentPassword
        {
            get => _currentPassword;
            set => SetProperty(ref _currentPassword, value);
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

        private bool _isCurrentPasswordValid;
        public bool IsCurrentPasswordValid
        {
            get => _isCurrentPasswordValid;
            set => SetProperty(ref _isCurrentPasswordValid, value);
        }

        private bool _isPasswordValid;
        public bool IsPasswordValid
        {
            get => _isPasswordValid;
            set => SetProperty(ref _isPasswordValid, value);
        }

        private bool _isConfirmPasswordValid;
        public bool IsConfirmPasswordValid
        {
            get => _isConfirmPasswordValid;
            set => SetProperty(ref _isConfirmPasswordValid, value);
        }

        private EnumPasswordFieldStatus _passwordStatus;
        public EnumPasswordFieldStatus PasswordStatus
        {
            get => _passwordStatus;
            set => SetProperty(ref _passwordStatus, value);
        }

        /// <summary>
        /// Read once in the constructor from the custom text service, so changes made to that text
        /// later are not shown on the page.
        /// </summary>
        public string PasswordRequirement { get; }

        public ICommand SubmitTappedCommand { get; }

        protected PasswordPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IIdentityModuleConfig identityModuleConfig) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _identityModuleConfig = identityModuleConfig;
            PasswordRequirement = identityModuleConfig.CustomTextService.PasswordRequirement;
            SubmitTappedCommand = new DelegateCommand(async () =>
            {
                // All three flags must be true and no submit may be running; otherwise the tap is
                // ignored and no message is shown.
                if (IsCurrentPasswordValid && IsPasswordValid && IsConfirmPasswordValid && !_isBusy)
                {
                    _isBusy = true;
                    // Each accepted tap sets PasswordStatus to reset before SubmitAsync runs, so a
                    // view bound to it sees the change first.
                    PasswordStatus = EnumPasswordFieldStatus.reset;
                    await SubmitAsync();
                    _isBusy = false;
                }
            });
        }

        /// <summary>
        /// Each page implements this to send its passwords. The submit command awaits it before
        /// clearing the busy flag.
        /// </summary>
        protected abstract System.Threading.Tasks.Task SubmitAsync();

        /// <summary>
        /// Returns the dialog task rather than awaiting it, so callers can await it or pass it on.
        /// </summary>
        protected System.Threading.Tasks.Task ShowUnexpectedErrorAsync()
        {
            var resources = _identityModuleConfig.MobileIdentityAppResources;
            return _pageDialogService.DisplayAlertAsync(resources.LoginPage_alert_title_unexpected_errors,
                resources.LoginPage_alert_message_unexpected_errors, resources.Global_alert_confirm_button);
        }
    }
}
