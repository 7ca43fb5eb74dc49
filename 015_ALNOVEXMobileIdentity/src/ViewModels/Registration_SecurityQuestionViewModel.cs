/*
 * Final registration step. Each time the page is reached it loads the security questions, keeping
 * a placeholder at index 0. On submit it writes the chosen question and answer into the shared
 * context and sends the whole context to the registration service. Success goes to the post-login
 * navigation key. Failure shows the username-page error alert and leaves the user on this step.
 */
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Services.Interfaces;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace ALNOVEX.MobileIdentity.ViewModels
{
    /// <summary>
    /// Last registration step: a security question (index 0 is the placeholder) and its answer,
    /// then the registration is sent and the app goes to the login key.
    /// </summary>
    public class Registration_SecurityQuestionViewModel : RegistrationStepViewModel
    {
        private readonly IAuthService _authService;
        private readonly IRegistrationService _registrationService;
        private bool _isBusy;

        /// <summary>
        /// The placeholder entry stays as element 0 when the real questions are loaded, so real
        /// questions start at index 1.
        /// </summary>
        private IList<string> _securityQuestions = new List<string> { "Select a question" };
        public IList<string> SecurityQuestions
        {
            get => _securityQuestions;
            set => SetProperty(ref _securityQuestions, value);
        }

        /// <summary>
        /// Index into SecurityQuestions. A value of 0 means the placeholder is selected, and
        /// SubmitHandler refuses it.
        /// </summary>
        private int _selectedIndex;
        public int SelectedIndex
        {
            get => _selectedIndex;
            set => SetProperty(ref _selectedIndex, value);
        }

        /// <summary>
        /// Set through the picker binding. SubmitHandler stores this text in the context, not the
        /// question at SelectedIndex.
        /// </summary>
        private string _selectedQuestion;
        public string SelectedQuestion
        {
            get => _selectedQuestion;
            set => SetProperty(ref _selectedQuestion, value);
        }

        private string _securityAnswer;
        public string SecurityAnswer
        {
            get => _securityAnswer;
            set => SetProperty(ref _securityAnswer, value);
        }

        private bool _isSecurityQuestionAnswerValid;
        public bool IsSecurityQuestionAnswerValid
        {
            get => _isSecurityQuestionAnswerValid;
            set => SetProperty(ref _isSecurityQuestionAnswerValid, value);
        }

        public string SecurityQuestionBlankError { get; }

        public string SecurityAnswerErrorMessage { get; }

        public ICommand SubmitTappedCommand { get; }

        public Registration_SecurityQuestionViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IIdentityModuleConfig identityModuleConfig,
            IAuthService authService,
            IRegistrationService registrationService) : base(navigationService, logger, eventAggregator, pageDialogService, identityModuleConfig)
        {
            _authService = authService;
            _registrationService = registrationService;
            SecurityQuestionBlankError = identityModuleConfig.CustomTextService.SecurityQuestionBlankError;
            SecurityAnswerErrorMessage = identityModuleConfig.CustomTextService.SecurityAnswerBlankErrorMessage;
            SubmitTappedCommand = new DelegateCommand(SubmitHandler);
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The questions are fetched on every arrival at this page, so going back and then
            // forward loads them again.
            var result = await _authService.SecurityQuestionsAsync();
            if (result.SecurityQuestions != null)
            {
                // Builds a new list from the placeholder followed by the fetched texts. For
                // example, two returned questions A and B give [placeholder, A, B]. SelectedIndex
                // is then reset to 0, so the user has to choose again.
                SecurityQuestions = new[] { SecurityQuestions[0] }.Concat(result.SecurityQuestions.Select(q => q.SecurityQuestion)).ToList();
                SelectedIndex = 0;
            }
        }

        private async void SubmitHandler()
        {
            // SelectedIndex <= 0 covers both the placeholder (0) and a picker with nothing
            // selected (-1).
            if (SelectedIndex <= 0 || !IsSecurityQuestionAnswerValid || _isBusy)
            {
                return;
            }
            _isBusy = true;
            Context.SecurityQuestion = SelectedQuestion;
            Context.SecurityAnswer = SecurityAnswer;
            // CurrentPage is set directly here because this step sends the context to the service
            // instead of going through NavigateToStep.
            Context.CurrentPage = "Registration_SecurityQuestion";
            var response = await _registrationService.Register(Context);
            // IsSuccessful decides between moving on and showing the alert. The alert uses the
            // texts of the username page.
            if (response.IsSuccessful)
            {
                await _navigationService.NavigateAsync(_identityModuleConfig.IdentityModuleNavigationKeyBag.NavigationKey_WhenSuccesfulLogin);
            }
            else
            {
                var resources = _identityModuleConfig.MobileIdentityAppResources;
                await _pageDialogService.DisplayAlertAsync(resources.Registration_alert_title_username_page_error,
                    resources.Registration_alert_message_username_page_error, resources.Global_alert_confirm_button);
            }
            _isBusy = false;
        }
    }
}
