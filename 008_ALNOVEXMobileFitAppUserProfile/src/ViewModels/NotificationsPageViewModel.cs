/*
 * View model for the notifications settings page. The constructor stores its services, creates the
 * command and reads the NOTIFICATIONS_CAPTION text from the store. The notification-permission
 * state is read on each navigation to the page rather than once. The single command calls
 * OpenSettings on IUserNotificationPermissions and records an analytics event. Entering or leaving
 * the page sends one analytics event and one log line.
 */
using ALNOVEX.Mobile.SessionTracking.Services.Model;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Prism;
using Prism.Ioc;
using ALNOVEX.Mobile.Mvvm;

namespace ALNOVEX.Mobile.FitApp.UserProfile.ViewModels
{
    public class NotificationsPageViewModel : ViewModelBase
    {
        private readonly IApplicationStore _applicationStore;
        private readonly IFileLoggerService _fileLoggerService;
        private readonly IAnalyticsService _analyticsService;
        private readonly IUserNotificationPermissions _userNotificationPermissions;
        private bool _isNotificationOn;
        private string _notificationsCaption;

        public DelegateCommand NotificationsCommand { get; }

        public bool IsNotificationOn { get { return _isNotificationOn; } set { SetProperty(ref _isNotificationOn, value); } }
        public string NotificationsCaption { get { return _notificationsCaption; } set { SetProperty(ref _notificationsCaption, value); } }

        public NotificationsPageViewModel(INavigationService navigationService, ILoggerFacade logger, IEventAggregator eventAggregator, IPageDialogService pageDialogService,
             IFileLoggerService fileLoggerService, IAnalyticsService analyticsService, IApplicationStore applicationStore, IUserNotificationPermissions userNotificationPermissions) :
         base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _analyticsService = analyticsService;
            _fileLoggerService = fileLoggerService;
            _applicationStore = applicationStore;
            _userNotificationPermissions = userNotificationPermissions;
            NotificationsCommand = new DelegateCommand(NotificationsHandler);
            // The caption entry is read with the indexer and ToString, so a null value throws here
            // and the view model is never created.
            NotificationsCaption = _applicationStore.Properties["NOTIFICATIONS_CAPTION"].ToString();
            _analyticsService.SetPageName(AnalyticEventProperties.NotificationsPage.PageName);
        }

        private void NotificationsHandler()
        {
            // Settings are opened before the analytics event is sent, so an exception from
            // OpenSettings skips the event.
            _userNotificationPermissions.OpenSettings();
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Selected, AnalyticEventProperties.NotificationsPage.ClickedOpenSettings);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Refreshed on every arrival, so a permission change made outside the app shows once
            // the page is navigated to again.
            IsNotificationOn = _userNotificationPermissions.IsEnabled();
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Loaded);
            _fileLoggerService.Info($"Navigated to MyAccountPage");
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Idle);
            _fileLoggerService.Info($"Navigating away from MyAccountPage");
        }
    }
}
