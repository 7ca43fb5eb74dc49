/*
 * View model for the first onboarding screen: it greets the user by first name and decides which
 * logos to show. It holds product and client logo view models and recomputes HasProductLogo,
 * HasClientLogo and HasClientAndProductLogo whenever either one raises PropertyChanged, so the
 * layout follows logo sources set after construction. The constructor also preloads the background
 * SVG, switches the logo module to white logos and sets the analytics page name. The next command
 * resolves the following page through OnBoardPages from the page indicator and the flags in the
 * application store.
 */
using ALNOVEX.LogoModule.Services.Interfaces;
using ALNOVEX.LogoModule.ViewModels;
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracking.Services.Model;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using Prism.AppModel;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Windows.Input;
using static ALNOVEX.LogoModule.Services.Interfaces.IImageService;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.ViewModels
{
    public class OnBoardWelcomePageViewModel : ViewModelBase
    {
        private readonly IFileLoggerService _fileLoggerService;
        private readonly IAnalyticsService _analyticsService;
        private readonly IApplicationStore _applicationStore;

        /// <summary>
        /// A Xamarin.Forms Command rather than a Prism DelegateCommand, taking the same object
        /// indicator parameter as the other onboarding pages.
        /// </summary>
        public ICommand NextPageCommand { get; }

        public bool HasAppleWatchPage
        {
            get
            {
                return (_applicationStore.Properties.ContainsKey("HasAppleWatch") && (bool)_applicationStore.Properties["HasAppleWatch"]);
            }
        }

        public bool HasSilverAndFit
        {
            get
            {
                return _applicationStore.Properties.ContainsKey("BENEFIT_NAME") &&
                            _applicationStore.Properties["BENEFIT_NAME"].ToString() == "HasSilverAndFit";
            }
        }

        public bool HasActiveAndFit
        {
            get
            {
                return _applicationStore.Properties.ContainsKey("BENEFIT_NAME") &&
                            _applicationStore.Properties["BENEFIT_NAME"].ToString() == "HasActiveAndFit";
            }
        }

        public string ButtonText => OnBoardPages.GetNextButtonText(OnBoardPages.PageId.OnBoardWelcomePage, _applicationStore);

        public OnBoardWelcomePageViewModel(INavigationService navigationService, 
            ILoggerFacade logger, 
            IEventAggregator eventAggregator, 
            IPageDialogService pageDialogService, 
            IApplicationStore applicationStore,
            IFileLoggerService fileLoggerService,
            IAnalyticsService analyticsService,
            Helpers.IImageService imageService,
            ALNOVEX.LogoModule.Services.Interfaces.IImageService logoModuleImageService,
            ProductLogoViewModel productLogoViewModel,
            ClientLogoViewModel clientLogoViewModel)
           : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticsService;
            _applicationStore = applicationStore;
            ProductLogoViewModel = productLogoViewModel;            
            ClientLogoViewModel = clientLogoViewModel;
            // Subscribed before the first RenderUserExperience call at the end of the constructor,
            // so later Source changes keep the three visibility flags current; any property change
            // on either view model triggers a full recompute, not only Source.
            ClientLogoViewModel.PropertyChanged += LogoViewModel_PropertyChanged;
            ProductLogoViewModel.PropertyChanged += LogoViewModel_PropertyChanged;

            NextPageCommand = new Xamarin.Forms.Command<object>(OnNextPage);
            // Uses FIRST_NAME when the key exists: a name N gives "Welcome, N!", while a missing
            // key or an empty value gives "Welcome, Guest!".
            Username = applicationStore.Properties.ContainsKey("FIRST_NAME") ? GetUserMessage(applicationStore.Properties["FIRST_NAME"].ToString()) : GetUserMessage();

            // This is the onboarding helper image service, separate from the logo module service
            // used on the next line.
            imageService.PreloadSvg("onboarding_rewardsfit_bg.svg");
            // Called before RenderUserExperience first reads the logo sources.
            logoModuleImageService.ToUseWhiteLogo();
            _analyticsService.SetPageName(AnalyticEventProperties.OnBoardingWelcomePage.PageName);
            RenderUserExperience();
        }

        ProductLogoViewModel _productLogoViewModel;
        public ProductLogoViewModel ProductLogoViewModel
        {
            get { return _productLogoViewModel; }
            set { SetProperty(ref _productLogoViewModel, value); }
        }

        private void LogoViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RenderUserExperience();
        }

        ClientLogoViewModel _clientLogoViewModel;
        public ClientLogoViewModel ClientLogoViewModel
        {
            get { return _clientLogoViewModel; }
            set { SetProperty(ref _clientLogoViewModel, value); }
        }

        private string _userName;

        public string Username
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }

        private Xamarin.Forms.ImageSource _healthPlanLogo;
        public Xamarin.Forms.ImageSource HealthPlanLogo
        {
            get { return _healthPlanLogo; }
            set { SetProperty(ref _healthPlanLogo, value); }
        }        

        /// <summary>
        /// The parameter defaults to empty, so calling without an argument returns the guest
        /// greeting; null is treated the same through IsNullOrEmpty.
        /// </summary>
        public string GetUserMessage(string firstName = "")
        {
            string defaultMessage = "Welcome, Guest!";

            if(!string.IsNullOrEmpty(firstName))
            {
                defaultMessage = $"Welcome, {firstName}!";
            }

            return defaultMessage;
        }

        /// <summary>
        /// Convert.ToUInt32 maps a null parameter to 0. The NavigateAsync task is not awaited, so
        /// the method returns as soon as navigation starts.
        /// </summary>
        public void OnNextPage(object indicator)
        {
            var nextPagePath = OnBoardPages.NextPagePath(
                OnBoardPages.PageId.OnBoardWelcomePage,
                (OnBoardPages.PageId)Convert.ToUInt32(indicator),
                HasAppleWatchPage,
                HasSilverAndFit,
                HasActiveAndFit);

            _navigationService.NavigateAsync(nextPagePath);
        }

        private bool _hasClientLogo;
        public bool HasClientLogo
        {
            get { return _hasClientLogo; }
            set { SetProperty(ref _hasClientLogo, value); }
        }

        private bool _hasProductLogo;
        public bool HasProductLogo
        {
            get { return _hasProductLogo; }
            set { SetProperty(ref _hasProductLogo, value); }
        }

        /// <summary>
        /// True only when both logos have a source; it is derived from the other two flags rather
        /// than set on its own.
        /// </summary>
        private bool _hasClientAndProductLogo;
        public bool HasClientAndProductLogo
        {
            get { return _hasClientAndProductLogo; }
            set { SetProperty(ref _hasClientAndProductLogo, value); }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.ViewPage);
            _fileLoggerService.Info("Navigated to OnBoardWelcomePage");
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.EndPageView);
            _fileLoggerService.Info("Navigating away from OnBoardWelcomePage");
        }

        /// <summary>
        /// Order matters: HasClientAndProductLogo reads the two flags set just above, so it must
        /// stay last. A logo counts as present when its Source is non-null, e.g. a product logo
        /// with no client logo gives true, false, false.
        /// </summary>
        public void RenderUserExperience()
        {
            HasProductLogo = ProductLogoViewModel.Source != null;
            HasClientLogo = ClientLogoViewModel.Source != null;
            HasClientAndProductLogo = HasClientLogo && HasProductLogo;
        }
    }
}
