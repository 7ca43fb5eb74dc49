/*
 * Backs an onboarding step that has no content logic of its own. It exposes the next-button text
 * and a next command, and it reports page entry and exit to analytics and the file log. Both the
 * button text and the target path come from OnBoardPages, keyed by this page's PageId. The benefit
 * and device flags are read from the application store each time they are evaluated.
 */
using ALNOVEX.Mobile.Common;
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.ViewModels
{
    public class OnBoardAppleWatchPageViewModel : ViewModelBase
    {
        private INavigationService _navigationService;
        private readonly IFileLoggerService _fileLoggerService;
        private readonly IAnalyticsService _analyticsService;
        private readonly IApplicationStore _applicationStore;

        public DelegateCommand<object> NextPageCommand { get; }

        /// <summary>
        /// Re-reads the store on every access, and a missing key gives false. BENEFIT_NAME is
        /// matched by its string value, so at most one benefit flag is true.
        /// </summary>
        public bool HasAppleWatchPage => _applicationStore.Properties.ContainsKey("HasAppleWatch") && (bool)_applicationStore.Properties["HasAppleWatch"];
        public bool HasSilverAndFit => _applicationStore.Properties.ContainsKey("BENEFIT_NAME") && _applicationStore.Properties["BENEFIT_NAME"].ToString() == "HasSilverAndFit";
        public bool HasActiveAndFit => _applicationStore.Properties.ContainsKey("BENEFIT_NAME") && _applicationStore.Properties["BENEFIT_NAME"].ToString() == "HasActiveAndFit";
        public string NextButtonText => OnBoardPages.GetNextButtonText(OnBoardPages.PageId.OnBoardAppleWatchPage, _applicationStore);
        public OnBoardAppleWatchPageViewModel(INavigationService navigationService, ILoggerFacade logger, IEventAggregator eventAggregator, IPageDialogService pageDialogService, IApplicationStore applicationStore, IFileLoggerService fileLoggerService, IAnalyticsService analyticsService)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _navigationService = navigationService;
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticsService;
            _applicationStore = applicationStore;

            NextPageCommand = new DelegateCommand<object>(OnNextPage);
            // The analytics page name is set once at construction, before any navigation event.
            _analyticsService.SetPageName(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.OnBoardFitnessInfoPage.PageName);
        }

        public async void OnNextPage(object indicator)
        {
            // PageId is parsed through Convert.ToUInt32, so enum values and numeric strings both
            // work, and the resulting path is navigated to unchanged.
            var path = OnBoardPages.NextPagePath(OnBoardPages.PageId.OnBoardAppleWatchPage, (OnBoardPages.PageId)Convert.ToUInt32(indicator), HasAppleWatchPage, HasSilverAndFit, HasActiveAndFit);
            await _navigationService.NavigateAsync(path);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Each arrival sends ExperienceOnBoarding and each departure sends
            // ExperienceOnBoardingCompleted, so every visit produces a pair of events.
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
