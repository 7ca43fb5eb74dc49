/*
 * Base class for the registration steps that come after the first. A RegistrationContext is
 * carried from page to page as a navigation parameter. Each step writes its fields into it and
 * passes it on with NavigateToStep. BackCommand goes back one page, and CancelCommand asks the
 * user to confirm before leaving through the logout navigation key.
 */
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Models.Service.Registration;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System.Windows.Input;

namespace ALNOVEX.MobileIdentity.ViewModels
{
    /// <summary>
    /// Shared part of the registration steps after page one: the RegistrationContext handed from
    /// step to step, Back, and Cancel (the cancel dialog, then the logout key).
    /// </summary>
    public abstract class RegistrationStepViewModel : ViewModelBase
    {
        protected IIdentityModuleConfig _identityModuleConfig { get; }

        /// <summary>
        /// Starts as an empty context, so a step opened without the parameter still has one to
        /// write into. OnNavigatedTo replaces it with the context that was passed in.
        /// </summary>
        public RegistrationContext Context { get; private set; } = new RegistrationContext();

        public ICommand BackCommand { get; }

        public ICommand CancelCommand { get; }

        protected RegistrationStepViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IIdentityModuleConfig identityModuleConfig) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _identityModuleConfig = identityModuleConfig;
            BackCommand = new DelegateCommand(async () => await _navigationService.GoBackAsync());
            CancelCommand = new DelegateCommand(CancelHandler);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The value is taken only when it is a RegistrationContext stored under this key. If
            // it is missing or of another type, the current context is kept.
            if (parameters.ContainsKey("RegistrationContext") && parameters["RegistrationContext"] is RegistrationContext context)
            {
                Context = context;
            }
        }

        /// <summary>
        /// Goes to the next step with the context, which records the step it comes from.
        /// </summary>
        protected async void NavigateToStep(string currentPage, string nextPage)
        {
            // The same context object is added to the parameters, so the next step writes into the
            // object this step has already filled.
            Context.CurrentPage = currentPage;
            var parameters = new NavigationParameters();
            parameters.Add("RegistrationContext", Context);
            await _navigationService.NavigateAsync(nextPage, parameters);
        }

        protected async void CancelHandler()
        {
            var dialogText = _identityModuleConfig.CustomTextService.CancelRegistrationDialog;
            // The alert has accept and decline buttons and returns true only when Accept is
            // chosen. Choosing Decline leaves the user on the current step.
            if (await _pageDialogService.DisplayAlertAsync(dialogText.Title, dialogText.Body, dialogText.Accept, dialogText.Decline))
            {
                await _navigationService.NavigateAsync(_identityModuleConfig.IdentityModuleNavigationKeyBag.NavigationKey_WhenSuccesfulLogout);
            }
        }
    }
}
