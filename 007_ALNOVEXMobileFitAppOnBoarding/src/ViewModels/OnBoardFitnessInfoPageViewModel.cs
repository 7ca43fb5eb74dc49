/*
 * Presents the fitness-center information step of onboarding and decides where Next leads. The
 * headline and body text come from the application store when the matching key is present, and
 * from built-in defaults otherwise. A separate pair of keys and defaults applies when BENEFIT_NAME
 * is HasSilverAndFit. OnNextPage asks OnBoardPages for the next path; if that path still holds the
 * $HomePage placeholder, onboarding is treated as finished. In that case a hasOnboarding flag is
 * stored, cached logo images are cleared and the app navigates to the user's home page.
 */
using ALNOVEX.LogoModule.Services.Interfaces;
using ALNOVEX.Mobile.Common;
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories;
using ALNOVEX.Mobile.SessionTracking.Utilities.Models;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;
using IImageService = ALNOVEX.LogoModule.Services.Interfaces.IImageService;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.ViewModels
{
    public class OnBoardFitnessInfoPageViewModel : ViewModelBase
    {
        private INavigationService _navigationService;
        private readonly IFileLoggerService _fileLoggerService;
        private readonly IAnalyticsService _analyticsService;
        private readonly IApplicationStore _applicationStore;
        private readonly IPropertyStorageRepository _propertyStorageRepository;
        IImageService _imageService;

        public DelegateCommand<object> NextPageCommand { get; }
        /// <summary>
        /// Fallback texts: the plain pair serves every benefit other than HasSilverAndFit, and the
        /// _SF pair serves HasSilverAndFit. Each is used only when the store lacks the matching
        /// text key.
        /// </summary>
        private string _title = "40,000+ Fitness Centers";
        private string _bodyMain = "With over 40,000 fitness centers and select YMCAs nationwide, you'll be able to find workout spots just about anywhere.";
        private string _title_SF = "14,000+ Fitness Centers";
        private string _bodyMain_SF = "Access over 14,000 fitness centers and select YMCAs nationwide.";
        private string _indicator = "indicator3.png";

        public OnBoardFitnessInfoPageViewModel(INavigationService navigationService, ILoggerFacade logger, IEventAggregator eventAggregator, IPageDialogService pageDialogService, IApplicationStore applicationStore, IFileLoggerService fileLoggerService, IAnalyticsService analyticsService, IPropertyStorageRepository propertyStorageRepository, IImageService imageService)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _navigationService = navigationService;
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticsService;
            _propertyStorageRepository = propertyStorageRepository;
            _applicationStore = applicationStore;
            _imageService = imageService;
            NextPageCommand = new DelegateCommand<object>(OnNextPage);
            _analyticsService.SetPageName(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.OnBoardFitnessInfoPage.PageName);
        }
        /// <summary>
        /// Read from the store on every access, and absent keys give false.
        /// </summary>
        public bool HasAppleWatchPage => _applicationStore.Properties.ContainsKey("HasAppleWatch") && (bool)_applicationStore.Properties["HasAppleWatch"];
        public bool HasSilverAndFit => _applicationStore.Properties.ContainsKey("BENEFIT_NAME") && _applicationStore.Properties["BENEFIT_NAME"].ToString() == "HasSilverAndFit";
        public bool HasActiveAndFit => _applicationStore.Properties.ContainsKey("BENEFIT_NAME") && _applicationStore.Properties["BENEFIT_NAME"].ToString() == "HasActiveAndFit";

        public string Title { get { return _title; } set { SetProperty(ref _title, value); } }

        public string BodyMain { get { return _bodyMain; } set { SetProperty(ref _bodyMain, value); } }

        public string Indicator { get { return _indicator; } set { SetProperty(ref _indicator, value); } }
        /// <summary>
        /// Chosen in two steps: first by benefit, then stored key versus default. E.g.
        /// HasSilverAndFit with no FITNESS_CENTER_COUNT_SF_TEXT key gives 14,000+ Fitness Centers.
        /// Any other benefit with FITNESS_CENTER_COUNT_TEXT present gives that stored text. The
        /// non-SF fallback reads _title, so setting Title changes it.
        /// </summary>
        public string FitnessCenterCount => HasSilverAndFit ? (_applicationStore.Properties.ContainsKey("FITNESS_CENTER_COUNT_SF_TEXT") ? _applicationStore.Properties["FITNESS_CENTER_COUNT_SF_TEXT"].ToString() : _title_SF) : (_applicationStore.Properties.ContainsKey("FITNESS_CENTER_COUNT_TEXT") ? _applicationStore.Properties["FITNESS_CENTER_COUNT_TEXT"].ToString() : _title);
        /// <summary>
        /// Same selection as FitnessCenterCount, using the INFO keys and the body defaults; the
        /// non-SF fallback follows BodyMain.
        /// </summary>
        public string FitnessCenterInfo => HasSilverAndFit ? (_applicationStore.Properties.ContainsKey("FITNESS_CENTER_INFO_SF_TEXT") ? _applicationStore.Properties["FITNESS_CENTER_INFO_SF_TEXT"].ToString() : _bodyMain_SF) : (_applicationStore.Properties.ContainsKey("FITNESS_CENTER_INFO_TEXT") ? _applicationStore.Properties["FITNESS_CENTER_INFO_TEXT"].ToString() : _bodyMain);
        public string NextButtonText => OnBoardPages.GetNextButtonText(OnBoardPages.PageId.OnBoardFitnessInfoPage, _applicationStore);
        public async void OnNextPage(object indicator)
        {
            var path = OnBoardPages.NextPagePath(OnBoardPages.PageId.OnBoardFitnessInfoPage, (OnBoardPages.PageId)Convert.ToUInt32(indicator), HasAppleWatchPage, HasSilverAndFit, HasActiveAndFit);
            // The placeholder marks the final step, and in that case the returned path itself is
            // never navigated to.
            if (path.Contains("$HomePage"))
            {
                var hasOnboarding = new PropertyStorage() { Key = "hasOnboarding", Value = "true" };
                // The flag is stored and the logo cache cleared before navigating, so both happen
                // even if the home-page navigation throws.
                _propertyStorageRepository.Save(hasOnboarding);

                _imageService.ClearAllCachedLogoImage();

                // Builds an absolute path from USER_HOME_PAGE; a missing key throws here, after
                // the flag has already been saved.
                var navigationPath = "/FitnessMasterDetailPage/CustomNavigationPage/$HomePage".Replace("$HomePage", _applicationStore.Properties["USER_HOME_PAGE"].ToString());

                await _navigationService.NavigateAsync(navigationPath);
            }
            else
            {
                await _navigationService.NavigateAsync(path);
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            _analyticsService.SendEvent(SessionTracking.Services.Model.AnalyticEventProperties.EnumAnalyticEvent.ExperienceOnBoarding, null);
            _fileLoggerService.Info("Navigated to OnBoardFitnessInfoPage");
        }
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            _analyticsService.SendEvent(SessionTracking.Services.Model.AnalyticEventProperties.EnumAnalyticEvent.ExperienceOnBoardingCompleted, null);
            _fileLoggerService.Info("Navigating away from OnBoardFitnessInfoPage");
        }

    }
}
