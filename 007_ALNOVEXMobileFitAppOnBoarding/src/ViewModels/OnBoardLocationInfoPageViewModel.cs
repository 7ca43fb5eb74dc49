/*
 * View model for the onboarding step that asks for location access. It reads the current
 * permission from IMyLocation at construction, when the app resumes and after the user taps the
 * enable button, and IsLocationEnabled decides which of the enable-location and next buttons is
 * visible. A LocationEnabledEvent from the event aggregator also marks location as enabled. The
 * next command computes the following page with OnBoardPages from the page indicator and the
 * benefit and Apple Watch flags in the application store.
 */
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using ALNOVEX.Mobile.FitApp.OnBoarding.Model;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracking.Services.Model;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.ViewModels
{
    public class OnBoardLocationInfoPageViewModel : ViewModelBase
    {
        public DelegateCommand<object> NextPageCommand { get; }
        public DelegateCommand EnableLocationCommand { get; }
        IMyLocation _myLocation { get; }
        private bool _showLocationBtn;
        private bool _showNextBtn;
        private bool _isLocationEnabled;
        private INavigationService _navigationService;
        private IApplicationStore _applicationStore;
        private readonly IFileLoggerService _fileLoggerService;
        private IAnalyticsService _analyticsService;

        public bool ShowLocationBtn
        {
            get { return _showLocationBtn; }
            set { SetProperty(ref _showLocationBtn, value); }
        }

        public bool ShowNextBtn
        {
            get { return _showNextBtn; }
            set { SetProperty(ref _showNextBtn, value); }
        }

        /// <summary>
        /// Setting this also sets the two button flags to opposite values, so exactly one button
        /// shows: false shows the enable-location button, true the next button.
        /// </summary>
        public bool IsLocationEnabled
        {
            get
            {
                return _isLocationEnabled;
            }
            set
            {
                SetProperty(ref _isLocationEnabled, value);
                ShowLocationBtn = !_isLocationEnabled;
                ShowNextBtn = _isLocationEnabled;
            }
        }

        /// <summary>
        /// Read from the store on every access; the stored HasAppleWatch value must be a bool for
        /// the cast to succeed.
        /// </summary>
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

        public OnBoardLocationInfoPageViewModel(INavigationService navigationService, 
            ILoggerFacade logger, 
            IEventAggregator eventAggregator, 
            IPageDialogService pageDialogService, 
            IApplicationStore applicationStore,
            Helpers.IMyLocation myLocation, 
            IFileLoggerService fileLoggerService, 
            IAnalyticsService analyticsService)
           : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _applicationStore = applicationStore;
            _navigationService = navigationService;
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticsService;
            NextPageCommand = new DelegateCommand<object>(OnNextPage);
            EnableLocationCommand = new DelegateCommand(OnEnableLocation);
            _myLocation = myLocation;
            // Called in the constructor so the buttons already match the permission state before
            // the page is shown.
            GenerateUserExperienceForLocationPermissions();
            // The handler only sets IsLocationEnabled to true; it does not query IMyLocation
            // again.
            _eventAggregator.GetEvent<LocationEnabledEvent>().Subscribe(OnLocationEnabled);
            _analyticsService.SetPageName(AnalyticEventProperties.OnBoardLocationInfoPage.PageName);
        }

        async void OnLocationEnabled()
        {
            IsLocationEnabled = true;
        }

        /// <summary>
        /// Re-reads the permission when the app resumes, so a change made while the app was in the
        /// background shows up in the buttons.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            GenerateUserExperienceForLocationPermissions();
        }

        public string NextButtonText => OnBoardPages.GetNextButtonText(OnBoardPages.PageId.OnBoardLocationInfoPage, _applicationStore);

        /// <summary>
        /// Convert.ToUInt32 maps a null parameter to 0 and throws for negative or non-numeric
        /// values; no contract ids are passed here.
        /// </summary>
        public async void OnNextPage(object indicator)
        {
            var nextPagePath = OnBoardPages.NextPagePath(
                OnBoardPages.PageId.OnBoardLocationInfoPage,
                (OnBoardPages.PageId)Convert.ToUInt32(indicator),
                HasAppleWatchPage,
                HasSilverAndFit,
                HasActiveAndFit);

            await _navigationService.NavigateAsync(nextPagePath);
        }

        /// <summary>
        /// Shows the permission prompt and then reads the permission state again straight away.
        /// </summary>
        public void OnEnableLocation()
        {
            _myLocation.DisplayLocationPermissions();
            GenerateUserExperienceForLocationPermissions();
        }

        public void GenerateUserExperienceForLocationPermissions()
        {
            // Prism's SetProperty raises no change event when the value is unchanged, so the
            // explicit RaisePropertyChanged below notifies bindings on every call.
            IsLocationEnabled = _myLocation.IsLocationAllowed();
            _fileLoggerService.Info("Location access permission set to: {0}", IsLocationEnabled);
            RaisePropertyChanged("IsLocationEnabled");
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.ViewPage);
            _fileLoggerService.Info("Navigated to OnBoardLocationInfoPage");
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.EndPageView);
            _fileLoggerService.Info("Navigating away from OnBoardLocationInfoPage");
        }
    }
}
