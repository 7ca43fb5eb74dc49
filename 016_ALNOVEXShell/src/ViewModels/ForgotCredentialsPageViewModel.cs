/*
 * Backs a page that sends users to one of three external portals to recover their login details,
 * and also offers a way back to login and into registration. The three portal commands share one
 * handler, OpenBrowser. It maps the command parameter to a fixed URL, sends a click analytics
 * event, stores the URL in the bindable Uri property and asks the device to open it. Page load and
 * the back action also send analytics events.
 */
using ALNOVEX.Mobile.FitApp.UserProfile.Helpers.Interfaces;
using Prism.Logging;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.NetworkSearch.Core.Model;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.AnalyticsService;
using ALNOVEX.Shell.ViewModels;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace ALNOVEX.Shell.ViewModels
{
    public class ForgotCredentialsPageViewModel : ViewModelBase
    {

        private string _uri;
        public string Uri
        {
            get { return _uri; }
            set { SetProperty(ref _uri, value); }
        }
        private readonly string ANFUrl = "https://www.portal-one.example/login";
        private readonly string HYRUrl = "https://www.portal-two.example/Account/login";
        private readonly string SNFUrl = "https://www.portal-three.example/identity/login";
        private readonly string ANF = "ANF";
        private readonly string HYR = "HYR";
        private readonly string SNF = "SNF";
        private IAppCenterAnalyticsService _analyticsService;
        private readonly IXamarinFormsDevice _xamarinFormsDevice;
        public ForgotCredentialsPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IAppCenterAnalyticsService analyticsService,
            IXamarinFormsDevice xamarinFormsDevice)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _analyticsService = analyticsService;
            _xamarinFormsDevice = xamarinFormsDevice;
            // Uri starts empty, so OpenBrowser opens nothing until a recognized type has been
            // passed.
            Uri = "";
            RegisterCommand = new DelegateCommand(RegisterHandler);
            CloseCredetialsPageCommand = new DelegateCommand(CloseCredetialsPageHandler);
            // The three portal commands all route to OpenBrowser. The binding's command parameter
            // chooses the portal, so the view must pass exactly "ANF", "HYR" or "SNF".
            ActiveAndFitLoginCommand = new Command<string>(OpenBrowser);
            HyrLoginCommand = new Command<string>(OpenBrowser);
            SilverAndFitLoginCommand = new Command<string>(OpenBrowser);
            // The page name is set once at construction, before OnNavigatedTo sends the Pageload
            // event.
            _analyticsService.SetPageName(AnalyticEventProperties.ForgotCredentialsPage.PageName);

        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Pageload, null);
        }
        public ICommand CloseCredetialsPageCommand { get; set; }
        private async void CloseCredetialsPageHandler()
        {
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.BackButton, null);

            // The leading "/" makes this an absolute Prism navigation, which replaces the stack
            // with the login page instead of popping back.
            await _navigationService.NavigateAsync("/CustomNavigationPage/FitnessLoginPage");
        }

        public ICommand ActiveAndFitLoginCommand { get; set; }
        public ICommand HyrLoginCommand { get; set; }
        public ICommand SilverAndFitLoginCommand { get; set; }
        public ICommand RegisterCommand { get; set; }
        public void OpenBrowser(string type)
        {
            // Equals here is an ordinal, case-sensitive match, so "anf" matches nothing. The type
            // argument must not be null, because Equals is called on it.
            if (type.Equals(ANF))
            {
                _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Click, AnalyticEventProperties.ForgotCredentialsPage.ForgotActiveAndFit);
                Uri = ANFUrl;
            }
            else if (type.Equals(HYR))
            {
                _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Click, AnalyticEventProperties.ForgotCredentialsPage.ForgotHYR);
                Uri = HYRUrl;
            }
            else if (type.Equals(SNF))
            {
                _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Click, AnalyticEventProperties.ForgotCredentialsPage.ForgotSilverAndFit);
                Uri = SNFUrl;
            }
            
            // This check keeps the System.Uri constructor from receiving an empty string, which
            // happens while no portal has been matched yet.
            if (!string.IsNullOrEmpty(_uri))
            {
                _xamarinFormsDevice.OpenUri(new System.Uri(_uri));
            }
           
        }
        private async void RegisterHandler()
        {
            // Registration opens modally with animation, inside a new CustomNavigationPage, and no
            // navigation parameters are passed.
            await _navigationService.NavigateAsync("/CustomNavigationPage/RegistrationPageOne", null, useModalNavigation: true, animated: true);
        }
    }
}
