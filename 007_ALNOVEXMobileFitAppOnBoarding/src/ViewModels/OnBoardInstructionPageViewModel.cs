/*
 * View model for an onboarding instructions step: it exposes fixed, bindable instruction texts and
 * a page-indicator image, and reads benefit and Apple Watch flags from the shared application
 * store. NextPageCommand hands the view's page indicator to OnNextPage, which asks OnBoardPages
 * for the next navigation path from this page's id, those flags and the user's contract ids. An
 * indicator of 0 also saves the hasOnboarding flag through the property storage repository and
 * clears cached logo images before navigating. Entering and leaving the page are reported to
 * analytics and the file log.
 */
using ALNOVEX.LogoModule.Services.Interfaces;
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracking.Services.Model;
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
using static ALNOVEX.LogoModule.Services.Interfaces.IImageService;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.ViewModels
{
    public class OnBoardInstructionPageViewModel : ViewModelBase
    {
        private INavigationService _navigationService;
        private readonly IFileLoggerService _fileLoggerService;
        private readonly IAnalyticsService _analyticsService;
        private readonly IApplicationStore _applicationStore;
        private readonly IPropertyStorageRepository _propertyStorageRepository;
        private readonly ALNOVEX.LogoModule.Services.Interfaces.IImageService _imageService;
        /// <summary>
        /// The command parameter is the target page indicator, converted to a PageId in OnNextPage.
        /// </summary>
        public DelegateCommand<object> NextPageCommand { get; }

        public OnBoardInstructionPageViewModel(INavigationService navigationService, 
            ILoggerFacade logger, 
            IEventAggregator eventAggregator, 
            IPageDialogService pageDialogService, 
            IApplicationStore applicationStore,
            IFileLoggerService fileLoggerService,
            IAnalyticsService analyticsService,
            IPropertyStorageRepository propertyStorageRepository,
            ALNOVEX.LogoModule.Services.Interfaces.IImageService imageService)
           : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _navigationService = navigationService;
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticsService;
            _applicationStore = applicationStore;
            _propertyStorageRepository = propertyStorageRepository;
            _imageService = imageService;
            NextPageCommand = new DelegateCommand<object>(OnNextPage);
            // The analytics page name is set once at construction, before the ViewPage and
            // EndPageView events sent in OnNavigatedTo and OnNavigatedFrom.
            _analyticsService.SetPageName(AnalyticEventProperties.OnBoardInstructionPage.PageName);
        }

        private string _title = "Easy Tracking and Rewards";
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        private string _bodyMain = "1.  When you arrive at your facility, open the ALNOVEXConnect app.™";
        public string BodyMain
        {
            get { return _bodyMain; }
            set { SetProperty(ref _bodyMain, value); }
        }


        private string _bodyExtra = "2.  Select \"Start Workout.\"";
        public string BodyExtra
        {
            get { return _bodyExtra; }
            set { SetProperty(ref _bodyExtra, value); }
        }

        private string _bodyExtra2 = "3.  Work out for at least 30 minutes, and you'll earn credit toward your reward.";
        public string BodyExtra2
        {
            get { return _bodyExtra2; }
            set { SetProperty(ref _bodyExtra2, value); }
        }

        private string _indicator = "indicator4.png";
        public string Indicator
        {
            get { return _indicator; }
            set { SetProperty(ref _indicator, value); }
        }

        /// <summary>
        /// True only when the HasAppleWatch key exists and holds true; the stored value must be a
        /// bool for the unboxing cast to succeed.
        /// </summary>
        public bool HasAppleWatchPage
        {
            get
            {
                return (_applicationStore.Properties.ContainsKey("HasAppleWatch") && (bool)_applicationStore.Properties["HasAppleWatch"]);
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison of the stored benefit name's ToString, so for one
        /// stored value at most one of HasSilverAndFit and HasActiveAndFit is true.
        /// </summary>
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

        /// <summary>
        /// Calls OnBoardPages on every read rather than caching, so it follows the store's current
        /// values.
        /// </summary>
        public string NextButtonText => OnBoardPages.GetNextButtonText(OnBoardPages.PageId.OnBoardInstructionPage, _applicationStore);

        public async void OnNextPage(object indicator)
        {

            // Stays null when USER_CONTRACT_IDS is absent; otherwise the stored text is split on
            // commas, so "A,B" gives two ids. The other onboarding view models call NextPagePath
            // without contract ids.
            string[] contracID = null;
            if (_applicationStore.Properties.ContainsKey("USER_CONTRACT_IDS"))
            {
                contracID = _applicationStore.Properties["USER_CONTRACT_IDS"].ToString()?.Split(',');
            }

                // Convert.ToUInt32 turns a null parameter into 0 and parses numeric strings such
                // as "2"; a negative or non-numeric value throws before any navigation.
                var nextPagePath = OnBoardPages.NextPagePath(
                   OnBoardPages.PageId.OnBoardInstructionPage,
                   (OnBoardPages.PageId)Convert.ToUInt32(indicator),
                   HasAppleWatchPage,
                   HasSilverAndFit,
                   HasActiveAndFit,
                   contracID);

            // Indicator 0, including a null command parameter, saves hasOnboarding = "true" and
            // clears the logo module's cached logos; this runs before navigating, whatever the
            // next path is.
            if (Convert.ToUInt32(indicator) == 0)
            {
                var oboardingState = new PropertyStorage { Key = "hasOnboarding", Value = "true" };
                _propertyStorageRepository.Save(oboardingState);
                _imageService.ClearAllCachedLogoImage();
            }

            // When the path contains the $HomePage placeholder, it is dropped in favour of a fixed
            // absolute path whose last segment is the USER_HOME_PAGE value, e.g. "DashboardPage"
            // gives "/FitnessMasterDetailPage/CustomNavigationPage/DashboardPage"; USER_HOME_PAGE
            // must then be present in the store.
            if (nextPagePath.Contains("$HomePage"))
            {
                string pathtoPage = $"/FitnessMasterDetailPage/CustomNavigationPage/$HomePage";
                pathtoPage = pathtoPage.Replace("$HomePage", _applicationStore.Properties["USER_HOME_PAGE"].ToString());

                await _navigationService.NavigateAsync(pathtoPage);
            }
            else
            {
                await _navigationService.NavigateAsync(nextPagePath);
            }            
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.ViewPage);
            _fileLoggerService.Info("Navigated to OnBoardFitnessInfoPage");
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.EndPageView);
            _fileLoggerService.Info("Navigating away from OnBoardInstructionPage");
        }
    }
}
