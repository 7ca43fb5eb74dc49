/*
 * Registration step that stores the email and the optional phone number in the shared context and
 * moves on to the username step. Nothing is sent to a server here.
 */
using ALNOVEX.MobileIdentity.Models.Configuration;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System.Windows.Input;

namespace ALNOVEX.MobileIdentity.ViewModels
{
    /// <summary>
    /// Registration step: email (required) and phone (optional), then the username and password.
    /// </summary>
    public class Registration_EmailViewModel : RegistrationStepViewModel
    {
        private string _email;
        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        private string _phone;
        public string Phone
        {
            get => _phone;
            set => SetProperty(ref _phone, value);
        }

        private bool _isEmailValid;
        public bool IsEmailValid
        {
            get => _isEmailValid;
            set => SetProperty(ref _isEmailValid, value);
        }

        public ICommand SubmitTappedCommand { get; }

        public Registration_EmailViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IIdentityModuleConfig identityModuleConfig) : base(navigationService, logger, eventAggregator, pageDialogService, identityModuleConfig)
        {
            SubmitTappedCommand = new DelegateCommand(SubmitHandler);
        }

        private void SubmitHandler()
        {
            // IsEmailValid is set from outside this view model. When it is false the tap does
            // nothing and no message is shown. Phone is not checked, so a null or empty value is
            // passed on as it is.
            if (!IsEmailValid)
            {
                return;
            }
            Context.Email = Email;
            Context.Phone = Phone;
            // The context records "Registration_Email", the page being left, as its current page.
            NavigateToStep("Registration_Email", "Registration_UserName");
        }
    }
}
