/*
 * Handles the forced security-question step that follows the forced password change. On arrival it
 * stores the Username, Password and Token parameters and loads the selectable questions behind a
 * placeholder entry. Submitting needs a real question and a valid answer; it then calls
 * EnforceSecurityQuestionAsync and acts on the status: it goes into the app, shows an answer
 * error, raises a network-error event or shows the generic alert. IsSecurityAnswerValid,
 * SelectedQuestion and SecurityAnswer are only read in this class, so they must be set from
 * outside it.
 */
using ALNOVEX.Mobile.Common.Services.Models.Events;
using ALNOVEX.Mobile.Events;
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
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace ALNOVEX.MobileIdentity.ViewModels
{
    /// <summary>
    /// Shown when sign-in answers EnforceSecurityQuestion: the member picks a question (index 0 is
    /// the placeholder) and answers it, with the Username, Password and Token passed on.
    /// </summary>
    public class EnforceSecurityQuestionPageViewModel : ViewModelBase
    {
        private readonly IAuthService _authService;
        private readonly IIdentityModuleConfig _identityModuleConfig;
        private string _username;
        private string _password;
        private string _token;
        /// <summary>
        /// Blocks overlapping submits and is cleared after every reply.
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// Starts with just the placeholder, so the picker has an entry before the questions load;
        /// index 0 stays the placeholder afterwards.
        /// </summary>
        private IList<string> _securityQuestions = new List<string> { "Select a question" };
        public IList<string> SecurityQuestions
        {
            get => _securityQuestions;
            set => SetProperty(ref _securityQuestions, value);
        }

        private int _selectedIndex;
        public int SelectedIndex
        {
            get => _selectedIndex;
            set => SetProperty(ref _selectedIndex, value);
        }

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

        private bool _isSecurityAnswerValid;
        public bool IsSecurityAnswerValid
        {
            get => _isSecurityAnswerValid;
            set => SetProperty(ref _isSecurityAnswerValid, value);
        }

        private string _securityAnswerErrorMessage;
        public string SecurityAnswerErrorMessage
        {
            get => _securityAnswerErrorMessage;
            set => SetProperty(ref _securityAnswerErrorMessage, value);
        }

        private FieldChangeStatus _securityAnswerStatus;
        public FieldChangeStatus SecurityAnswerStatus
        {
            get => _securityAnswerStatus;
            set => SetProperty(ref _securityAnswerStatus, value);
        }

        /// <summary>
        /// Exposed for the view; this class never shows it and only ignores submits while the
        /// placeholder is selected.
        /// </summary>
        public string SecurityQuestionBlankError { get; }

        public ICommand SubmitTappedCommand { get; }

        public ICommand LogoutTappedCommand { get; }

        public EnforceSecurityQuestionPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IIdentityModuleConfig identityModuleConfig,
            IAuthService authService) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _authService = authService;
            _identityModuleConfig = identityModuleConfig;
            SecurityQuestionBlankError = identityModuleConfig.CustomTextService.SecurityQuestionBlankError;
            // Assigned to the field rather than the property, so no change notification fires
            // during construction. It starts as the blank-answer text and is replaced on an
            // InvalidAnswer reply.
            _securityAnswerErrorMessage = identityModuleConfig.CustomTextService.SecurityAnswerBlankErrorMessage;
            SubmitTappedCommand = new DelegateCommand(SubmitHandler);
            LogoutTappedCommand = new DelegateCommand(() => _eventAggregator.GetEvent<SignOutEvent>().Publish(new SignOutEventArgs()));
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            _username = parameters.GetValue<string>("Username");
            _password = parameters.GetValue<string>("Password");
            _token = parameters.GetValue<string>("Token");
            // Runs on every arrival, so returning to the page rebuilds the list.
            var result = await _authService.SecurityQuestionsAsync();
            if (result.SecurityQuestions != null)
            {
                // SecurityQuestions[0] is the placeholder, so two server questions A and B give
                // [placeholder, A, B] with SelectedIndex 0. A later reload still has one
                // placeholder, because only element 0 of the old list is reused.
                SecurityQuestions = new[] { SecurityQuestions[0] }.Concat(result.SecurityQuestions.Select(q => q.SecurityQuestion)).ToList();
                SelectedIndex = 0;
            }
            else if (result.ResponseStatus?.ErrorCode == "No Internet")
            {
                // Only a null list with ErrorCode "No Internet" raises the network event; any
                // other failure silently leaves the current list in place.
                _eventAggregator.GetEvent<NetworkErrorEvent>().Publish(new NetworkErrorEventArgs());
            }
        }

        private async void SubmitHandler()
        {
            // Index 0 is the placeholder, and the <= test also rejects negative values.
            if (SelectedIndex <= 0 || !IsSecurityAnswerValid || _isBusy)
            {
                return;
            }
            _isBusy = true;
            // Reset before the call so that two InvalidAnswer replies in a row still change the
            // status and update the field.
            SecurityAnswerStatus = FieldChangeStatus.reset;
            // Sends the question text, not its index, together with the password and token
            // received from the previous page.
            var result = await _authService.EnforceSecurityQuestionAsync(_username, _password, SelectedQuestion, SecurityAnswer, _token);
            switch (result.Status)
            {
                case EnforceSecurityQStatus.LoggedIn:
                    await _navigationService.NavigateAsync(_identityModuleConfig.IdentityModuleNavigationKeyBag.NavigationKey_WhenSuccesfulLogin);
                    break;
                case EnforceSecurityQStatus.InvalidAnswer:
                    // The invalid-answer text stays until another reply replaces it; nothing here
                    // switches it back to the blank-answer text.
                    SecurityAnswerErrorMessage = _identityModuleConfig.CustomTextService.SecurityAnswerErrorMessage;
                    SecurityAnswerStatus = FieldChangeStatus.incorrect;
                    break;
                case EnforceSecurityQStatus.NoInternet:
                    _eventAggregator.GetEvent<NetworkErrorEvent>().Publish(new NetworkErrorEventArgs());
                    break;
                // Also covers Error, the status of a default-constructed
                // EnforceSecurityQuestionResult.
                default:
                    var resources = _identityModuleConfig.MobileIdentityAppResources;
                    await _pageDialogService.DisplayAlertAsync(resources.LoginPage_alert_title_unexpected_errors,
                        resources.LoginPage_alert_message_unexpected_errors, resources.Global_alert_confirm_button);
                    break;
            }
            _isBusy = false;
        }
    }
}
