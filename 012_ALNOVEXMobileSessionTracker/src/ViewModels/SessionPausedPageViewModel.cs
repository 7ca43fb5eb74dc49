/*
 * Drives the paused-workout screen, which counts down the time left before the pause limit runs
 * out. The session ends when the limit is reached, resumes when the user taps resume, or is handed
 * to the timer screen when a pause event reports an entry that is no longer paused. Initialize
 * reads the paused entry, session time, pause start and accumulated duration from the navigation
 * parameters, falling back to stored data, and subscribes to SessionPausedEvent. It then runs the
 * state handler once. A one-second Device timer, started from OnAppearing, keeps ticking while
 * SessionStillPaused is true. Each exit path navigates by a configured route string or, when that
 * setting is empty, by publishing a NavigationEvent.
 */
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracker.DataAccess;
using ALNOVEX.Mobile.SessionTracker.GeoLocation;
using ALNOVEX.Mobile.SessionTracker.Helpers;
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracker.Models.Events;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Model;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using Prism.AppModel;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracker.ViewModels
{
    /// <summary>
    /// Implements IInitialize, so Prism calls Initialize with the navigation parameters when the
    /// page is navigated to.
    /// </summary>
    public class SessionPausedPageViewModel : ViewModelBase, Prism.Navigation.IInitialize
    {
        /// <summary>
        /// The moment the pause began; the countdown and the analytics range both measure elapsed
        /// time from here.
        /// </summary>
        private DateTime pauseStartTime;
        /// <summary>
        /// Returned by every timer tick, so setting it to false stops the timer after the current
        /// tick; it also gates starting a timer in OnAppearing.
        /// </summary>
        private bool SessionStillPaused = true;
        /// <summary>
        /// Replaced by each SessionPausedEvent; supplies the facility id, coordinates and group id
        /// for the entry that ends or resumes the session.
        /// </summary>
        private ActiveSession _pausedSession;
        private SubscriptionToken _subscriptionToken;
        /// <summary>
        /// Display string passed on to the history page when the pause expires; "00:00:00" when the
        /// caller supplies none.
        /// </summary>
        private string _sessionTime = "";

        private IApplicationStore _applicationStore;
        private IRequestHelper _requestHelper;
        private ILocationService _locationService;
        private IActiveSessionService _activeSessionService;
        private ILastKnownLocationService _lastKnownLocationService;
        private ISessionHelperService _sessionHelperService;
        private ITrackerService _trackerService;
        private IFacilityInfoService _facilityInfoService;
        private IFileLoggerService _fileLoggerService;
        private IAnalyticsService _analyticsService;
        private readonly ISessionNotificationsHelper _sessionNotificationsHelper;
        private readonly IUserNotificationService _userNotificationService;
        /// <summary>
        /// Notification ids read once from the application store; CancelAllNotifications cancels
        /// these three.
        /// </summary>
        private readonly int USER_PAUSE_EXPIRING_NOTE_ID;
        private readonly int USER_GOAL_MET_NOTE_ID;
        private readonly int USER_LEAVING_VICINITY_NOTE_ID;

        /// <summary>
        /// Set when a timer is started, so repeated OnAppearing calls, including the one from
        /// UpdatePauseState, don't start a second timer; it is cleared only in Destroy, not when a
        /// tick stops the timer.
        /// </summary>
        bool isTimerRunning;
        /// <summary>
        /// Time already accumulated in the session group, in milliseconds (ResumeButtonHandler
        /// converts it with TimeSpan.FromMilliseconds); forwarded to the timer page on either
        /// resume path.
        /// </summary>
        double sessionTotalDuration;


        #region Properties
        private string _remainingTime;
        public string RemainingTime
        {
            get => _remainingTime;
            set => SetProperty(ref _remainingTime, value);
        }

        private Color _bkgColor = Color.Transparent;
        public Color BkgColor
        {
            get => _bkgColor;
            set => SetProperty(ref _bkgColor, value);
        }

        private bool _showResumeButton;
        public bool ShowResumeButton
        {
            get => _showResumeButton;
            set => SetProperty(ref _showResumeButton, value);
        }

        private bool _showLocationUnknown;
        public bool ShowLocationUnknown
        {
            get => _showLocationUnknown;
            set => SetProperty(ref _showLocationUnknown, value);
        }

        private string _pauseText;
        public string PauseText
        {
            get => _pauseText;
            set => SetProperty(ref _pauseText, value);
        }


        /// <summary>
        /// Pause limit in minutes; the countdown text and the expiry check are both derived from
        /// it.
        /// </summary>
        private double _maxPauseMins;
        public double MaxPauseMins
        {
            get => _maxPauseMins;
            set => SetProperty(ref _maxPauseMins, value);
        }
        
        #endregion

        public SessionPausedPageViewModel(
            INavigationService navigationService,
            Prism.Logging.ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IApplicationStore applicationStore,
            IActiveSessionService activeSessionService,
            ILastKnownLocationService lastKnownLocationService,
            ISessionHelperService sessionHelperService,
            ITrackerService trackerService,
            IFacilityInfoService facilityInfoService,
            IFileLoggerService fileLoggerService,
            IAnalyticsService analyticsService,
            ISessionNotificationsHelper sessionNotificationsHelper,
            IUserNotificationService userNotificationService,
            IRequestHelper requestHelper,
            ILocationService locationService) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _activeSessionService = activeSessionService;
            _applicationStore = applicationStore;
            _lastKnownLocationService = lastKnownLocationService;
            _sessionHelperService = sessionHelperService;
            _trackerService = trackerService;
            _facilityInfoService = facilityInfoService;
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticsService;
            _sessionNotificationsHelper = sessionNotificationsHelper;
            _requestHelper = requestHelper;
            _locationService = locationService;
            _userNotificationService = userNotificationService;
            USER_PAUSE_EXPIRING_NOTE_ID = (int)_applicationStore.Properties["USER_PAUSE_EXPIRING_NOTE_ID"];
            USER_GOAL_MET_NOTE_ID = (int)_applicationStore.Properties["USER_GOAL_MET_NOTE_ID"];
            USER_LEAVING_VICINITY_NOTE_ID = (int)_applicationStore.Properties["USER_LEAVING_VICINITY_NOTE_ID"];

            isTimerRunning = false;
            MaxPauseMins = Convert.ToDouble(_applicationStore.Properties["SESSION_TRACKER_MAX_PAUSE_MINS"]);
            _analyticsService.SetPageName(AnalyticEventProperties.SessionPausedPage.PageName);

        }
        /// <summary>
        /// Order matters: _pausedSession must be set before the pause time and duration fallbacks
        /// read it, and the subscription exists before the first state check runs.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            SessionStillPaused = true;
            _subscriptionToken = _eventAggregator.GetEvent<SessionPausedEvent>().Subscribe(SessionStateChangeHandler);
            _fileLoggerService.Info("Session Tracker: navigated into Session Paused Page");

            // The fallback loads the latest stored entry and also starts the tracker job, which
            // the parameter path doesn't do.
            _pausedSession = parameters.ContainsKey("session") ? parameters.GetValue<ActiveSession>("session") : InitPausedSession();
            _sessionTime = parameters.ContainsKey("sessionTime") ? parameters.GetValue<string>("sessionTime") : "00:00:00";
            pauseStartTime = parameters.ContainsKey("pauseTime") ? parameters.GetValue<DateTime>("pauseTime") : _pausedSession.EntryTime;
            // GetSessionsDuration uses the group id of the paused entry resolved just above.
            sessionTotalDuration = parameters.ContainsKey("sessionTotalDuration") ? parameters.GetValue<double>("sessionTotalDuration") : GetSessionsDuration();


            // Applying the initial state here means a passed entry that isn't WorkoutPaused sends
            // the user straight on to the timer page.
            SessionStateChangeHandler(_pausedSession);

            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.PageLoaded);
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            _fileLoggerService.Info("Navigating from {0}", "SessionPausedPage");
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.PageUnLoaded);
        }

        /// <summary>
        /// UpdatePauseState also calls this for location-invalid pauses, so the countdown can start
        /// before the page appears.
        /// </summary>
        public override void OnAppearing()
        {
            _fileLoggerService.Info("OnAppearing: Starting Pause timer");

            if (SessionStillPaused && !isTimerRunning)
            {
                isTimerRunning = true;
                // Ticks once a second while each tick returns true.
                Device.StartTimer(TimeSpan.FromSeconds(1), OnPauseSessionTick);
            }
        }

        /// <summary>
        /// Unsubscribing stops later events from triggering navigation, and clearing
        /// SessionStillPaused makes the next tick return false, which ends the timer.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();

            _eventAggregator.GetEvent<SessionPausedEvent>().Unsubscribe(_subscriptionToken);
            isTimerRunning = false;
            SessionStillPaused = false;
            _fileLoggerService.Info("Session Tracker: Session Paused Page dissapearing");
        }

        /// <summary>
        /// Sums the time of every stored entry sharing the paused entry's group id.
        /// </summary>
        private double GetSessionsDuration()
        {
            var sessions = _activeSessionService.GetSessionsByGroupId(_pausedSession.SessionGroupId);
            return _sessionHelperService.SumSessionTime(sessions);
        }

        private bool OnPauseSessionTick()
        {
            // Example: with MaxPauseMins 10 and a pause 3 min 15 s ago, time is 195000 ms and the
            // remaining time is 600000 - 195000 = 405000 ms, shown as "06:45".
            var t = DateTime.Now - pauseStartTime;
            var time = (long)t.TotalMilliseconds;

            RemainingTime = GetReadableTime((long)(TimeSpan.FromMinutes(MaxPauseMins).TotalMilliseconds - time));

            var timer = TimeSpan.FromMilliseconds(time);

            // On expiry, the tick clears the pause flag, ends the tracker job, closes the session
            // with a new entry stamped now and sends the user to the history page.
            if (timer >= TimeSpan.FromMinutes(MaxPauseMins))
            {
                _fileLoggerService.Info("Session expired due to pause state");
                SessionStillPaused = false;
                _trackerService.EndTrackerJob();
                var navParams = new NavigationParameters();
                navParams.Add("pageId", "SessionHistoryPage");
                navParams.Add("sessionTime", _sessionTime);
                // The closing entry copies coordinates from the paused entry, not the current
                // position, and EndSession's return value is passed on as "sessionDuration".
                navParams.Add("sessionDuration", _sessionHelperService.EndSession(new ActiveSession { EntryTime = DateTime.Now, EntryType = EntryType.ClosedByUser, FacilityId = _pausedSession.FacilityId, Latitude = _pausedSession.Latitude, Longitude = _pausedSession.Longitude, SessionGroupId = _pausedSession.SessionGroupId }));

                // The alert's task isn't awaited, so navigation starts while the alert is still
                // showing.
                _pageDialogService.DisplayAlertAsync("Session Expired", "Your workout ended because the pause timer expired.", "OK");

                // An empty route setting means navigation is left to whoever handles
                // NavigationEvent; otherwise Prism navigates to the stored route.
                if (string.IsNullOrEmpty(_applicationStore.Properties["SESSION_HISTORY_PAGE_NAVIGATION"].ToString()))
                    _eventAggregator.GetEvent<NavigationEvent>().Publish(new NativeEventArgs(navParams));
                else
                    _navigationService.NavigateAsync(_applicationStore.Properties["SESSION_HISTORY_PAGE_NAVIGATION"].ToString(), navParams);

                _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.AppActionOccurred, AnalyticEventProperties.AppAction.SessionPauseLimitReached);
                CancelAllNotifications();
            }

            // False after expiry, auto-resume or Destroy, which stops the Device timer.
            return SessionStillPaused;
        }

        /// <summary>
        /// Called after both expiry and manual resume, so no pause, vicinity or goal notification
        /// stays pending once the paused state is left.
        /// </summary>
        public void CancelAllNotifications()
        {
            _userNotificationService.Cancel(USER_PAUSE_EXPIRING_NOTE_ID);
            _userNotificationService.Cancel(USER_LEAVING_VICINITY_NOTE_ID);
            _userNotificationService.Cancel(USER_GOAL_MET_NOTE_ID);
        }

        /// <summary>
        /// Shows only the minutes and seconds components, each padded to two digits; for example
        /// 405000 ms gives "06:45".
        /// </summary>
        private string GetReadableTime(long ms)
        {
            var t = TimeSpan.FromMilliseconds(ms);
            var seconds = (t.Seconds < 10 ? "0" + t.Seconds.ToString() : t.Seconds.ToString());
            var minutes = (t.Minutes < 10 ? "0" + t.Minutes.ToString() : t.Minutes.ToString());
            return $"{minutes}:{seconds}";
        }

        /// <summary>
        /// Created on first access and cached, so the binding always sees the same command
        /// instance.
        /// </summary>
        private ICommand _resumeSessionCommand;
        public ICommand ResumeSessionCommand =>
            _resumeSessionCommand ?? (_resumeSessionCommand = new DelegateCommand(async () =>
            {
                await ResumeButtonHandler();
            }));

        /// <summary>
        /// Builds a WorkoutResumed entry at the last known position, saves it, reports it to the
        /// server with the accumulated duration and navigates to the timer page. It then cancels
        /// notifications and sends the goal-met notification for the group.
        /// </summary>
        private async Task ResumeButtonHandler()
        {
            var lastKnownLocation = _lastKnownLocationService.GetLastKnownLocation();

            // Returns if no location is known, e.g. GPS disabled / not present.
            if (lastKnownLocation == null) return;

            var session = new ActiveSession
            {
                EntryTime = DateTime.Now,
                EntryType = EntryType.WorkoutResumed,
                FacilityId = _pausedSession.FacilityId,
                Latitude = lastKnownLocation.Latitude,
                Longitude = lastKnownLocation.Longitude,
                LocationInvalid = false,
                SessionGroupId = _pausedSession.SessionGroupId
            };

            // Publishes false on SessionManualPausedEvent before the resumed entry is stored.
            _eventAggregator.GetEvent<SessionManualPausedEvent>().Publish(false);

            // Saved once before the server update and again afterwards, so the stored entry
            // carries the Synced flag from the update's result.
            _activeSessionService.SaveActiveSession(session);

            var parameters = new NavigationParameters();
            parameters.Add("session", session);
            parameters.Add("pageId", "SessionTimerPage");
            parameters.Add("sessionTotalDuration", sessionTotalDuration);

            var facility = _facilityInfoService.GetLast();
            // Distance is measured from the resumed entry's coordinates to the most recently
            // stored facility, not necessarily the paused entry's facility.
            var distanceFromFacility = _locationService.GetDistanceFromFacility(session, facility);

            // The update's boolean result becomes the entry's Synced flag; the duration passed is
            // the total from before this pause.
            session.Synced = await _requestHelper.UpdateSession(
                session,
                TimeSpan.FromMilliseconds(sessionTotalDuration),
                distanceFromFacility,
                "In Progress", default);

            _activeSessionService.SaveActiveSession(session);

            if (string.IsNullOrEmpty(_applicationStore.Properties["SESSION_TIMER_NAVIGATION"].ToString()))
                _eventAggregator.GetEvent<NavigationEvent>().Publish(new NativeEventArgs(parameters));
            else
                await _navigationService.NavigateAsync(_applicationStore.Properties["SESSION_TIMER_NAVIGATION"].ToString(), parameters);

            _fileLoggerService.Info("Session manually resumed");
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.AppAction, GetRangeForResumeAction());
            CancelAllNotifications();
            _sessionNotificationsHelper.SendGoalMetNotefication(session.SessionGroupId);
        }


        /// <summary>
        /// Runs once from Initialize and again for every SessionPausedEvent. A WorkoutPaused entry
        /// only refreshes the page, and anything else, including null, takes the auto-resume path.
        /// </summary>
        private void SessionStateChangeHandler(ActiveSession session)
        {
            _pausedSession = session;
            if (_pausedSession?.EntryType == EntryType.WorkoutPaused)
            {
                UpdatePauseState();
                return;
            }

            // Clearing the flag stops the countdown at its next tick.
            SessionStillPaused = false;
            _fileLoggerService.Info("Auto-resuming session");

            var parameters = new NavigationParameters();
            parameters.Add("session", session);
            parameters.Add("pageId", "SessionTimerPage");
            parameters.Add("sessionTotalDuration", sessionTotalDuration);

            // Navigation is posted to the main thread, so it runs after this handler returns
            // rather than inside it.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (string.IsNullOrEmpty(_applicationStore.Properties["SESSION_TIMER_NAVIGATION"].ToString()))
                    _eventAggregator.GetEvent<NavigationEvent>().Publish(new NativeEventArgs(parameters));
                else
                    _navigationService.NavigateAsync(_applicationStore.Properties["SESSION_TIMER_NAVIGATION"].ToString(), parameters, false);
            });
        }

        /// <summary>
        /// LocationInvalid separates the two pause kinds. An automatic pause hides the resume
        /// button, shows the location-unknown notice and starts the countdown at once. A manual
        /// pause shows the resume button.
        /// </summary>
        private void UpdatePauseState()
        {
            _fileLoggerService.Info("Session Pause State Changed: {0}", _pausedSession.LocationInvalid ? "Auto Paused" : "Manually Paused");
            if (_pausedSession.LocationInvalid)
            {
                PauseText = "It looks like you've left the fitness center. To resume your workout, go back to your fitness center location before the timer expires.";
                OnAppearing();
            }
            else
            {
                PauseText = "Your workout is currently paused. To continue your workout, resume before time expires.";
            }

            ShowResumeButton = !_pausedSession.LocationInvalid;
            ShowLocationUnknown = _pausedSession.LocationInvalid;
        }

        /// <summary>
        /// Sets the field as well as returning it, and starts the tracker job at the stored
        /// facility's coordinates.
        /// </summary>
        private ActiveSession InitPausedSession()
        {
            _pausedSession = _activeSessionService.GetLatestSession();
            var facility = _facilityInfoService.GetFacilityByFacilityId(_pausedSession.FacilityId);
            _trackerService.StartTrackerJob(facility.Latitude, facility.Longitude);

            _fileLoggerService.Info("Init paused session. Paused at {0}. Location invalid? {1}", _pausedSession.EntryTime, _pausedSession.LocationInvalid);
            return _pausedSession;
        }

        /// <summary>
        /// Buckets the pause length by the Minutes component of the elapsed time. For example, 3
        /// min 20 s gives 3, which falls in the second range. Up to 2 goes to the first range, 3 to
        /// 4 to the second, 5 to the third and above 5 to the greatest.
        /// </summary>
        private Dictionary<string, string> GetRangeForResumeAction()
        {
            var timeDifference = (int)((DateTime.Now - pauseStartTime)).Minutes;

            if (timeDifference <= 2)
            {
                return AnalyticEventProperties.SessionPausedPage.ResumeSessionWithRange1;
            }
            else if (timeDifference <= 4)
            {
                return AnalyticEventProperties.SessionPausedPage.ResumeSessionWithRange2;
            }
            else if (timeDifference <= 5)
            {
                return AnalyticEventProperties.SessionPausedPage.ResumeSessionWithRange3;
            }
            else if (timeDifference > 5)
            {
                return AnalyticEventProperties.SessionPausedPage.ResumeSessionWithGreatestRange;
            }
            else
            {
                return AnalyticEventProperties.SessionPausedPage.ResumeSessionWithUnknownRange;
            }
        }
    }
}
