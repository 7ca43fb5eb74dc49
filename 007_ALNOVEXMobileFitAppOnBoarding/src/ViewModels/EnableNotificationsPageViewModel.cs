/*
 * Drives an onboarding step that asks the user to turn on notifications and then moves to the next
 * step. All visible state derives from one flag, _isNotificationsEnabled.
 * HideOrShowEnableNotificationBtn refreshes that flag from IUserNotificationPermissions.IsEnabled
 * at construction, after the enable command, on resume and whenever NotifcationDialogDisappeared
 * is published. That subscription is made in the constructor and removed in OnNavigatedFrom. Next
 * navigation goes through OnBoardPages.NextPagePath, using benefit and device flags that are read
 * from the application store on each call.
 */
using ALNOVEX.Mobile.Common;
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Models.Events;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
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
    public class EnableNotificationsPageViewModel : ViewModelBase
    {
        private INavigationService _navigationService;
        private readonly IApplicationStore _applicationStore;
        IEventAggregator _eventAggregator;
        private readonly IFileLoggerService _fileLoggerService;
        IAnalyticsService _analyticsService;
        IUserNotificationPermissions _userNotificationPermissions;

        public DelegateCommand<object> NextPageCommand { get; }
        public DelegateCommand EnableNotificationsCommand { get; }
        bool _hideNotificationsBtn;
        public bool HideNotificationsBtn
        {
            // Returns the inverse of _isNotificationsEnabled; the setter's backing field only
            // drives the change notification and is not returned.
            get { return !_isNotificationsEnabled; }
            set
            {
                SetProperty(ref _hideNotificationsBtn, value);
            }
        }

        bool _isNotificationsEnabled;
        public bool IsNotificationsEnabled
        {
            get { return _isNotificationsEnabled; }
            set
            {
                SetProperty(ref _isNotificationsEnabled, value);
                // Setting the flag pushes both derived values through their setters so each raises
                // its own notification; e.g. true gives HideNotificationsBtn false and HideNextBtn
                // true.
                HideNotificationsBtn = !_isNotificationsEnabled;
                HideNextBtn = _isNotificationsEnabled;
            }
        }

        bool _hideNextBtn;
        public bool HideNextBtn
        {
            // Computed from _isNotificationsEnabled rather than _hideNextBtn, so it always equals
            // IsNotificationsEnabled.
            get { return _isNotificationsEnabled; }
            set
            {
                SetProperty(ref _hideNextBtn, value);
            }
        }

        /// <summary>
        /// ContainsKey short-circuits before the indexer, so a missing key yields false, while a
        /// stored value that is not a bool makes the cast throw. The benefit flags below compare
        /// BENEFIT_NAME as a string, so at most one of them is true.
        /// </summary>
        public bool HasAppleWatchPage => _applicationStore.Properties.ContainsKey("HasAppleWatch") && (bool)_applicationStore.Properties["HasAppleWatch"];
        public bool HasSilverAndFit => _applicationStore.Properties.ContainsKey("BENEFIT_NAME") && _applicationStore.Properties["BENEFIT_NAME"].ToString() == "HasSilverAndFit";
        public bool HasActiveAndFit => _applicationStore.Properties.ContainsKey("BENEFIT_NAME") && _applicationStore.Properties["BENEFIT_NAME"].ToString() == "HasActiveAndFit";
        public string NextButtonText => OnBoardPages.GetNextButtonText(OnBoardPages.PageId.EnableNotificationsPage, _applicationStore);

        public EnableNotificationsPageViewModel(INavigationService navigationService, ILoggerFacade logger, IEventAggregator eventAggregator, IPageDialogService pageDialogService, IApplicationStore applicationStore, IFileLoggerService fileLoggerService, IAnalyticsService analyticsService, IUserNotificationPermissions notificationPermissions)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _navigationService = navigationService;
            _applicationStore = applicationStore;
            _eventAggregator = eventAggregator;
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticsService;
            _userNotificationPermissions = notificationPermissions;

            // The subscription is made before the first check, and the immediate call sets the
            // initial button visibility.
            _eventAggregator.GetEvent<NotifcationDialogDisappeared>().Subscribe(HideOrShowEnableNotificationBtn);
            HideOrShowEnableNotificationBtn();

            NextPageCommand = new DelegateCommand<object>(OnNextPage);
            EnableNotificationsCommand = new DelegateCommand(OnEnableNotifications);
            _applicationStore = applicationStore;

            _analyticsService.SetPageName(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.EnableNotificationsPage.PageName);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            _analyticsService.SendEvent(SessionTracking.Services.Model.AnalyticEventProperties.EnumAnalyticEvent.ExperienceOnBoarding, null);
            _fileLoggerService.Info("Navigated to OnBoardFitnessInfoPage");
        }
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            _eventAggregator.GetEvent<NotifcationDialogDisappeared>().Unsubscribe(HideOrShowEnableNotificationBtn);
            _analyticsService.SendEvent(SessionTracking.Services.Model.AnalyticEventProperties.EnumAnalyticEvent.ExperienceOnBoardingCompleted, null);
            _fileLoggerService.Info("Navigating away from OnBoardFitnessInfoPage");
        }

        void OnEnableNotifications()
        {
            // The recheck right after the request reflects the state when the call returns; the
            // dialog-closed subscription triggers another check when that event arrives.
            _userNotificationPermissions.GetUserPermissionsToEnableNotificationsOnBoarding();
            HideOrShowEnableNotificationBtn();
        }

        public async void OnNextPage(object indicator)
        {
            // The indicator goes through Convert.ToUInt32 and is then cast to PageId, so either a
            // PageId value or a numeric string works. Null becomes 0, and a non-numeric string
            // throws.
            var path = OnBoardPages.NextPagePath(OnBoardPages.PageId.EnableNotificationsPage, (OnBoardPages.PageId)Convert.ToUInt32(indicator), HasAppleWatchPage, HasSilverAndFit, HasActiveAndFit);
            await _navigationService.NavigateAsync(path);
        }

        public void HideOrShowEnableNotificationBtn()
        {
            IsNotificationsEnabled = _userNotificationPermissions.IsEnabled();
            // Raised explicitly so that bindings re-read the value after every check, whether or
            // not the setter saw a change.
            RaisePropertyChanged(nameof(IsNotificationsEnabled));
        }

        public override void OnResume()
        {
            base.OnResume();
            // Rechecks on resume, so a permission change made while the app was in the background
            // is reflected.
            HideOrShowEnableNotificationBtn();
        }
    }
}
