/*
 * Backs a customer-service hub page: it logs page events, lets the user store an access token and
 * a custom terms page title, and routes to the terms, contact, privacy, rights and editorial
 * pages. The injected account context is shared state between commands. SetCommand writes the
 * token into it, and NavigateCommand reads it back to decide whether the terms page needs the
 * user-action parameters. Commands are created on first access and cached in their backing fields,
 * so every later read returns the same instance.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ALNOVEX.Mobile.CustomerService.Services;
using ALNOVEX.Mobile.Events;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.Common.Services.Helpers;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using Prism.AppModel;

namespace ALNOVEX.Mobile.CustomerService.ViewModels
{
    [ExcludeFromCodeCoverage]
    public class CustomerServicePageViewModel : ViewModelBase
    {
        #region Commands
        private ICommand _eventCommand;
        /// <summary>
        /// Writes the page name, the event name and the StartAt entry of the event's properties as
        /// three separate high-priority debug log lines, so the argument is expected to carry a
        /// StartAt entry.
        /// </summary>
        public ICommand EEventCommand => _eventCommand ?? (_eventCommand = new DelegateCommand<PageNavigationEventArg>((x) =>
        {
            _logger.Log(x.PageName, Category.Debug, Priority.High);
            _logger.Log(x.EventName, Category.Debug, Priority.High);
            _logger.Log(x.Properties["StartAt"], Category.Debug, Priority.High);
        }));
        #endregion
        private readonly IAccountContext _accountContext;
        private readonly IUserActionRequirement _userActionRequirement;
        private readonly IApplicationStore _applicationStore;
        private ICommand _goBackCommand;
        private ICommand _setCommand;
        private ICommand _navigateCommand;
        private ICommand _rightsTabbed;
        private ICommand _editorialTabbed;

        #region properties
        private string _accessToken = "";
        public string AccessToken
        {
            get => _accessToken;
            set
            {
                // Ordinal comparison means a change in letter case alone counts as a new value,
                // while an equal value returns before any notification is raised.
                if (string.Equals(_accessToken, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _accessToken, value);
                // A second notification is raised under PropertyNames.SetCommand only when the
                // value really changed.
                OnPropertyChanged(PropertyNames.SetCommand);
            }
        }
        private string _customPageTitle;
        public string CustomPageTitle
        {
            get => _customPageTitle;
            set
            {
                if (string.Equals(_customPageTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _customPageTitle, value);
                OnPropertyChanged(PropertyNames.SetCommand);
            }
        }

        #endregion
        public CustomerServicePageViewModel(
            INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IAccountContext accountContext,
            IUserActionRequirement userActionRequirement,
            IApplicationStore applicationStore
            ) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _accountContext = accountContext;
            _userActionRequirement = userActionRequirement;
            _applicationStore = applicationStore; 
            Title = "EULA PLACE HOLDER PAGE";
        }

        #region Commands
        public ICommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new DelegateCommand(async () =>
        {
            await _navigationService.GoBackAsync();
        }));
        public ICommand SetCommand => _setCommand ?? (_setCommand = new DelegateCommand(() =>
        {
            // Only the token is registered, because the three leading account fields are passed as
            // empty strings. Both inputs are read before the next lines clear them, so each Set
            // consumes what the user entered and empties the bound fields.
            _accountContext.RegisterAccountProperties(string.Empty, string.Empty, string.Empty, AccessToken);
            _applicationStore.Properties["TERMS_PAGE_TITLE"] = CustomPageTitle; 
            AccessToken = string.Empty;
            CustomPageTitle = string.Empty;
        }));
        /// <summary>
        /// The string argument picks the target. "Default" leads to the terms page, "ContactUsPage"
        /// and "PrivacyStatementPage" lead to those pages, and any other value pushes TermsPage
        /// with TermsPubSubPage on top. The comparison is exact and case-sensitive, so "default"
        /// falls through to the last branch.
        /// </summary>
        public ICommand NavigateCommand => _navigateCommand ?? (_navigateCommand = new DelegateCommand<string>(async (x) =>
        {
            if (x.Equals("Default"))
            {
                // Without a stored token the terms page opens with no parameters. With one, the
                // user-action requirement runs first and its parameters are forwarded, and a null
                // parameter set yields null.
                if (string.IsNullOrEmpty(_accountContext.AccessToken))
                {
                    await _navigationService.NavigateAsync(nameof(Views.TermsPage));
                }
                else
                {
                    var response = await _userActionRequirement.ExecuteAsync(_accountContext, null);
                    await _navigationService.NavigateAsync(nameof(Views.TermsPage), response.ActionNavigationParameters?.ToNavigationParameters());
                }
            }
            else if (x.Equals("ContactUsPage"))
            {
                await _navigationService.NavigateAsync(nameof(Views.ContactUsPage));
            }
            else if (x.Equals("PrivacyStatementPage"))
            {
                // An empty dictionary is converted, so the privacy page receives an empty
                // parameter set.
                var parameters = new Dictionary<string, object>();
                await _navigationService.NavigateAsync(nameof(Views.PrivacyStatementPage), parameters.ToNavigationParameters());
            }
            else
            {
                var response = await _userActionRequirement.ExecuteAsync(_accountContext, null);
                await _navigationService.NavigateAsync("TermsPage/TermsPubSubPage", response.ActionNavigationParameters?.ToNavigationParameters());
            }
        }));

        public ICommand RightsNavigateCommand => _rightsTabbed ?? (_rightsTabbed = new DelegateCommand(rightsTabbed));

        /// <summary>
        /// NavigateAsync is started but not awaited, so the command returns before navigation
        /// finishes. The editorial handler below works the same way.
        /// </summary>
        private void rightsTabbed()
        {
            _navigationService.NavigateAsync(nameof(Views.RightsAndResponsiblePage));
        }

        public ICommand EditorialNavigateCommand => _editorialTabbed ?? (_editorialTabbed = new DelegateCommand(editorialTabbed));

        private void editorialTabbed()
        {
            _navigationService.NavigateAsync(nameof(Views.EditorialPolicyPage));
        }
        #endregion
    }
}
