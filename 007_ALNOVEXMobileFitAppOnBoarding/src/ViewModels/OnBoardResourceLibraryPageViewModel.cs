/*
 * View model for the onboarding step that presents the resource library. It shows a video-library
 * blurb taken from the application store when RESOURCE_LIBRARY_VIDEO_INFO_TEXT is set, and a
 * built-in default otherwise, plus a button text from OnBoardPages. The next command asks
 * OnBoardPages for the following path from the page indicator and the Apple Watch and benefit
 * flags, then navigates to it.
 */
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.ViewModels
{
    public class OnBoardResourceLibraryPageViewModel : ViewModelBase
    {
        private INavigationService _navigationService;
        private IApplicationStore _applicationStore;
        private IEventAggregator _eventAggregator;
        private IFileLoggerService _fileLoggerService;
        private IAnalyticsService _analyticsService;
        private IUserNotificationPermissions _userNotificationPermissions;

        public DelegateCommand<object> NextPageCommand { get; }
        /// <summary>
        /// Reads the store on each access; the stored HasAppleWatch value must be a bool for the
        /// cast to succeed.
        /// </summary>
        public bool HasAppleWatchPage
        {
            get
            {
                return (_applicationStore.Properties.ContainsKey("HasAppleWatch") 
                    && (bool)_applicationStore.Properties["HasAppleWatch"]);
            }
        }

        /// <summary>
        /// Exact, case-sensitive match of the stored benefit name's ToString.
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
        /// Evaluated on each read from this page's id and the current store contents.
        /// </summary>
        public string ButtonText => OnBoardPages.GetNextButtonText(OnBoardPages.PageId.OnBoardResourceLibraryPage, _applicationStore);

        private string _videoInfoText = "Access 350+ On-demand workout videos and other health content for every muscle and every emotion - whenever, wherever.";
        /// <summary>
        /// The store value wins whenever the key exists and is converted with ToString, so the key
        /// must not map to null; the default text is used only when the key is absent.
        /// </summary>
        public string VideoLibraryInfoText => _applicationStore.Properties.ContainsKey("RESOURCE_LIBRARY_VIDEO_INFO_TEXT")
            ? _applicationStore.Properties["RESOURCE_LIBRARY_VIDEO_INFO_TEXT"].ToString()
            : _videoInfoText;

        public OnBoardResourceLibraryPageViewModel(INavigationService navigationService, 
            ILoggerFacade logger, 
            IEventAggregator eventAggregator, 
            IPageDialogService pageDialogService, 
            IApplicationStore applicationStore,
            IFileLoggerService fileLoggerService,
            IAnalyticsService analyticsService,
            IUserNotificationPermissions notificationPermissions)
           : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _navigationService = navigationService;
            _applicationStore = applicationStore;
            _eventAggregator = eventAggregator;
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticsService;
            
            _userNotificationPermissions = notificationPermissions;
            NextPageCommand = new DelegateCommand<object>(OnNextPage);
            _applicationStore = applicationStore;
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            _fileLoggerService.Info("Navigating away from OnBoardFitnessInfoPage");
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            _fileLoggerService.Info("Navigating to from OnBoardFitnessInfoPage");
        }

        
        /// <summary>
        /// Convert.ToUInt32 turns a null parameter into 0 and throws for negative or non-numeric
        /// input before navigation starts.
        /// </summary>
        public async void OnNextPage(object indicator)
        {
            var nextPagePath = OnBoardPages.NextPagePath(
                OnBoardPages.PageId.OnBoardResourceLibraryPage,
                (OnBoardPages.PageId)Convert.ToUInt32(indicator),
                HasAppleWatchPage,
                HasSilverAndFit,
                HasActiveAndFit);

            await _navigationService.NavigateAsync(nextPagePath);
        }
    }
}
