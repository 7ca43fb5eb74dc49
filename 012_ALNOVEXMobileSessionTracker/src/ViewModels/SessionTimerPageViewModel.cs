/*
 * Drives the page for a running workout session. On navigation it restores or loads the active
 * session, starts a background tracker around the facility, and checks whether the session should
 * open paused. Once the page appears, a one-second device timer adds 1000 ms to timerDuration on
 * each tick and updates the displayed time. When the configured threshold is reached it switches
 * the credit state and gradient, and at the configured maximum it ends the session itself.
 * Pausing, from the button or from a SessionPausedEvent, records a WorkoutPaused entry and
 * navigates away carrying the current counts under the keys Initialize reads back. Ending asks for
 * confirmation, cancels three user notifications, stops the tracker and navigates to the history
 * page.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ALNOVEX.Mobile.SessionTracker.DataAccess;
using ALNOVEX.Mobile.SessionTracker.GeoLocation;
using ALNOVEX.Mobile.SessionTracker.Helpers;
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracker.Models.Events;
using ALNOVEX.Mobile.SessionTracker.Services;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Model;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories;
using ALNOVEX.Mobile.SessionTracking.Utilities.Models;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using Newtonsoft.Json;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracker.ViewModels
{
    public class SessionTimerPageViewModel : Mvvm.ViewModelBase, IInitialize
    {
        private IActiveSessionService _activeSessionService;
        private IRequestHelper _requestHelper;
        private ILocationService _locationService;
        private IFacilityInfoService _facilityInfoService;
        private ITrackerService _trackerService;
        private IThreadHelper _threadHelper;
        private IApplicationStore _applicationStore;
        private ILastKnownLocationService _lastKnownLocationService;
        private ISessionHelperService _sessionHelperService;
        private IPropertyStorageRepository _propertyStorageRepository;
        private IFileLoggerService _fileLoggerService;
        private IAnalyticsService _analyticsService;
        private readonly ISessionNotificationsHelper _sessionNotificationsHelper;
        private readonly IUserNotificationService _userNotificationService;

        /// <summary>
        /// Notification ids read once from the application store in the constructor;
        /// CancelAllNotifications cancels all three.
        /// </summary>
        private readonly int USER_PAUSE_EXPIRING_NOTE_ID;
        private readonly int USER_GOAL_MET_NOTE_ID;
        private readonly int USER_LEAVING_VICINITY_NOTE_ID;
        
        /// <summary>
        /// The session entry the page was opened with; its FacilityId and SessionGroupId are copied
        /// into the pause and end entries this class builds.
        /// </summary>
        private ActiveSession activeSession;
        private LastKnownLocation _location;
        private SubscriptionToken _pauseEventToken;
        /// <summary>
        /// Set by InitializeSession and read afterwards for its coordinates by PauseSession and
        /// ValidateSessionState.
        /// </summary>
        private FacilityInfo _facility;

        /// <summary>
        /// Elapsed session-group time in milliseconds. It starts from a navigation parameter or the
        /// accumulated group time and grows by 1000 on each timer tick.
        /// </summary>
        private double timerDuration;
        /// <summary>
        /// Set true the first time OnAppearing starts the device timer and never set back to false
        /// in this class, so later appearances do not start a second timer.
        /// </summary>
        private bool isTimerRunning;

        /// <summary>
        /// Holds a single space until a sessionTime parameter or the first tick supplies a
        /// formatted time.
        /// </summary>
        private string _displayTime = " ";
        private bool _sessionActive;
        private bool _sessionPaused;
        private bool _creditEarned;
        /// <summary>
        /// Both gradient colours start white and switch to the credit colours when the threshold is
        /// crossed.
        /// </summary>
        private Color _gradientOne = Color.FromHex("#FFFFFF");
        private Color _gradientTwo = Color.FromHex("#FFFFFF");
        private bool _loadingVisible = true;
        private ICommand _pauseSessionCommand;
        private ICommand _endSessionCommand;

        public bool SessionActive
        {
            get => _sessionActive;
            set => SetProperty(ref _sessionActive, value);
        }
        public bool SessionPaused
        {
            get => _sessionPaused;
            set => SetProperty(ref _sessionPaused, value);
        }
        public string DisplayTime
        {
            get => _displayTime;
            set => SetProperty(ref _displayTime, value);
        }
        public bool CreditEarned
        {
            get => _creditEarned;
            set => SetProperty(ref _creditEarned, value);
        }
        public Color GradientOne
        {
            get => _gradientOne;
            set => SetProperty(ref _gradientOne, value);
        }
        public Color GradientTwo
        {
            get => _gradientTwo;
            set => SetProperty(ref _gradientTwo, value);
        }
        public bool LoadingVisible
        {
            get => _loadingVisible;
            set => SetProperty(ref _loadingVisible, value);
        }

        public SessionTimerPageViewModel(INavigationService navigationService,
            ILoggerFacade logger, IEventAggregator eventAggregator,
            IPageDialogService pageDialogService, IActiveSessionService activeSessionService,
            IRequestHelper requestHelper, ILocationService locationService,
            IFacilityInfoService facilityInfoService, ITrackerService trackerService,
            IThreadHelper threadHelper, IApplicationStore applicationStore,
            ILastKnownLocationService lastKnownLocationService,
            ISessionHelperService sessionHelperService, IPropertyStorageRepository propertyStorageRepository,
            IFileLoggerService fileLoggerService, IAnalyticsService analyticsService,
            ISessionNotificationsHelper sessionNotificationsHelper,
            IUserNotificationService userNotificationService)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _activeSessionService = activeSessionService;
            _requestHelper = requestHelper;
            _locationService = locationService;
            _facilityInfoService = facilityInfoService;
            _trackerService = trackerService;
            _threadHelper = threadHelper;
            _applicationStore = applicationStore;
            _lastKnownLocationService = lastKnownLocationService;
            _sessionHelperService = sessionHelperService;
            _propertyStorageRepository = propertyStorageRepository;
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticsService;
            _sessionNotificationsHelper = sessionNotificationsHelper;
            _userNotificationService = userNotificationService;

            // The notification ids are cast straight to int, so the store must already hold
            // integer values under these keys when the page is built.
            USER_PAUSE_EXPIRING_NOTE_ID = (int)_applicationStore.Properties["USER_PAUSE_EXPIRING_NOTE_ID"];
            USER_GOAL_MET_NOTE_ID = (int)_applicationStore.Properties["USER_GOAL_MET_NOTE_ID"];
            USER_LEAVING_VICINITY_NOTE_ID = (int)_applicationStore.Properties["USER_LEAVING_VICINITY_NOTE_ID"];

            LoadingVisible = true;
            isTimerRunning = false;
           
            _analyticsService.SetPageName(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.PageName);
        }

        public void Initialize(INavigationParameters parameters)
        {

            _fileLoggerService.Info("Session tracker timer: navigated to timer!");

            SessionActive = true;

            // The token is kept so Destroy can unsubscribe; until then every published
            // SessionPausedEvent reaches PauseSession.
            _pauseEventToken =
                _eventAggregator.GetEvent<SessionPausedEvent>().Subscribe(PauseSession);

            _analyticsService.SendEvent(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.EnumAnalyticEvent.PageView,
                (Dictionary<string, string>)null);

            // A session passed in the navigation parameters takes precedence over the latest
            // stored one. The rest of Initialize dereferences activeSession, so one of the two
            // must yield a session.
            activeSession = parameters.ContainsKey("session") ?
                parameters.GetValue<ActiveSession>("session") : _activeSessionService.GetLatestSession();

            _sessionHelperService.UpdateSessionGroupById(activeSession.SessionGroupId);

            // A count passed from the paused page is reused exactly. Otherwise the group was
            // updated on the line above and its accumulated time is read.
            timerDuration = parameters.ContainsKey("sessionTotalDuration") ?
                parameters.GetValue<double>("sessionTotalDuration") : _sessionHelperService.GetSessionGroupAccumulatedTime();

            if (parameters.ContainsKey("sessionTime"))
            {
                DisplayTime = parameters.GetValue<string>("sessionTime");
            }

            // Only a fresh session opened by the user resets the stored confetti flag, so resuming
            // the same session does not replay the animation.
            bool isNewSession = parameters.ContainsKey("newSession") && activeSession.EntryType == EntryType.OpenedByUser;

            // InitializeSession must run first because it loads _facility, which
            // ValidateSessionState and PauseSession read.
            InitializeSession(isNewSession);
            ValidateSessionState(activeSession);
        }

        public override void OnAppearing()
        {
            _fileLoggerService.Info("Session tracker timer: timer appearing");

            // The device timer repeats while OnSessionTimerTick returns true. That method returns
            // SessionActive, so the loop ends once the session is paused or ended.
            if (SessionActive && !isTimerRunning)
            {
                isTimerRunning = true;
                Device.StartTimer(TimeSpan.FromSeconds(1), OnSessionTimerTick);
            }
        }

        public override void Destroy()
        {

            // Clearing SessionActive makes the next tick return false, which stops the device
            // timer.
            SessionActive = false;

            _eventAggregator.GetEvent<SessionPausedEvent>()
                .Unsubscribe(_pauseEventToken);

            _fileLoggerService.Info("session timer: timer dissapearing!");

            base.Destroy();

        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            _fileLoggerService.Info("Navigating away from SessionTimerPage");
            _analyticsService.SendEvent(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.EnumAnalyticEvent.Navigation,
                (Dictionary<string, string>)null);
        }

        #region HANDLERS

        /// <summary>
        /// Handles pause button pressed. Creates an active session of type USER_REQUEST and pauses the
        /// timer and tracking.
        /// </summary>
        public ICommand PauseSessionCommand
        {
            get
            {
                return _pauseSessionCommand ?? (_pauseSessionCommand = new DelegateCommand(async () =>
                {
                    await PauseButtonHandler();
                }));
            }
        }

        /// <summary>
        /// Saves a WorkoutPaused entry locally, switches the UI and navigates, and tells listeners
        /// the pause was manual. It then reports elapsed time and distance to the server, saves
        /// again with the returned Synced flag, and finally schedules the expiring-pause
        /// notification.
        /// </summary>
        private async Task PauseButtonHandler()
        {

            _fileLoggerService.Info("Session manually paused");
            // The analytics event is sent before the early returns below, so a tap is recorded
            // even when no pause follows.
            _analyticsService.SendEvent(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.EnumAnalyticEvent.ButtonTap,
                GetEventPropertyByTime(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.ActionTypes.PauseButton));

            // If session has been paused already return
            if (SessionPaused) { return; }

            _location = _lastKnownLocationService.GetLastKnownLocation();

            // Without a session or a known device location no pause entry can be built, so the tap
            // has no further effect.
            if (activeSession == null || _location == null)
            {
                return;
            }

            ActiveSession session = new ActiveSession
            {
                EntryTime = DateTime.Now,
                EntryType = EntryType.WorkoutPaused,
                FacilityId = activeSession.FacilityId,
                Latitude = _location.Latitude,
                Longitude = _location.Longitude,
                SessionGroupId = activeSession.SessionGroupId,
                LocationInvalid = false
            };

            // Saved before the server call, so the pause is stored locally even if the request is
            // slow or never completes.
            _activeSessionService.SaveActiveSession(session);

            PauseSession(session);

            _eventAggregator.GetEvent<SessionManualPausedEvent>().Publish(true);

            double distance_from_facility =
                _locationService.GetDistanceFromFacility(session, _facility);

            // timerDuration becomes the elapsed TimeSpan; for example, 1,260,000 ms is 21 minutes.
            // The result is kept in Synced and persisted by the second SaveActiveSession.
            session.Synced = await _requestHelper
                .UpdateSession(session,
                    TimeSpan.FromMilliseconds(timerDuration),
                    distance_from_facility, "In Progress", CancellationToken.None);

            _activeSessionService.SaveActiveSession(session);

            _sessionNotificationsHelper.SendTimeExpiringNotification(session.SessionGroupId);
        }

        /// <summary>
        /// Handles pause session event triggered by tracker and manual handler
        /// </summary>
        /// <param name="session"></param>
        private void PauseSession(ActiveSession session)
        {
            // Tracker events and ValidateSessionState can pass sessions of any entry type; only
            // WorkoutPaused entries pause the page, and all others are ignored.
            if (session.EntryType != EntryType.WorkoutPaused)
            {
                return;
            }

            SessionActive = false;
            SessionPaused = true;

            _fileLoggerService.Info(
                "Session paused at {0}. LAT/LONG: User {1}/{2}. Facility: {3}/{4}. Autopause? {5}",
                session.EntryTime, session.Latitude, session.Longitude, _facility.Latitude, _facility.Longitude, session.LocationInvalid);

            // These keys match those Initialize reads, so passing them back to this page restores
            // the same session, display text and millisecond count.
            NavigationParameters parameters = new NavigationParameters
            {
                {"session", session},
                {"pageId","SessionPausedPage" },
                {"sessionTime", DisplayTime},
                {"sessionTotalDuration", timerDuration }
            };

            // Navigation is dispatched onto the main thread because this method also runs from
            // event publishers.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // An empty configured page name leaves navigation to the host through a
                // NavigationEvent; otherwise Prism navigates to the named page.
                if (string.IsNullOrEmpty(_applicationStore.Properties["SESSION_PAUSED_PAGE"].ToString()))
                {
                    _eventAggregator.GetEvent<NavigationEvent>()
                    .Publish(new NativeEventArgs(parameters));
                }
                else
                {
                    _navigationService.NavigateAsync(_applicationStore.Properties["SESSION_PAUSED_PAGE"].ToString(), parameters, false);
                }
            });
        }

        /// <summary>
        /// Handles end button by creating an active session of type USER_SESSION_ENDED. Stops tracker and
        /// ends the session.
        /// </summary>
        public ICommand EndSessionCommand
        {
            get
            {
                return _endSessionCommand ?? (_endSessionCommand = new DelegateCommand(async () =>
                {
                    await EndSessionHandler();
                }));
            }
        }

        /// <summary>
        /// Marks the session over so the timer stops, then stops the tracker job. With a session,
        /// it builds a ClosedByUser entry at the original session's coordinates and returns
        /// whatever the helper's EndSession returns; with none, it returns 0.
        /// </summary>
        private double EndSession(bool manuallyEnded)
        {
            SessionActive = false;
            SessionPaused = true;

            // The tracker is stopped even when activeSession is null.
            _trackerService.EndTrackerJob();

            if (activeSession == null)
            {
                return 0;
            }

            ActiveSession session = new ActiveSession
            {
                EntryTime = DateTime.Now,
                EntryType = EntryType.ClosedByUser,
                FacilityId = activeSession.FacilityId,
                Latitude = activeSession.Latitude,
                Longitude = activeSession.Longitude,
                SessionGroupId = activeSession.SessionGroupId,
            };

            _fileLoggerService.Info("Session ending at {0}. Session time MS: {1}",
                session.EntryTime, timerDuration);

            return _sessionHelperService.EndSession(session);
        }

        /// <summary>
        /// With confirmationRequired false, as in the time-limit path, no dialog is shown and
        /// sessionCompleted is true, since the time limit is past the goal.
        /// </summary>
        private async Task EndSessionHandler(bool confirmationRequired = true)
        {
            String message = "";
            String title = "";
            // Skipping confirmation counts as completed from the start; with confirmation,
            // completion depends on the threshold check below.
            bool sessionCompleted = !confirmationRequired;

            if (confirmationRequired)
            {
                // Example: with a 30-minute threshold, 1,200,000 ms (20 minutes) gives the
                // Incomplete prompt and leaves sessionCompleted false, while 1,800,000 ms (exactly
                // 30) gives the Finished prompt.
                if (TimeSpan.FromMilliseconds(timerDuration) < TimeSpan.FromMinutes(
                    Convert.ToDouble(_applicationStore.Properties["SESSION_TRACKER_THRESHOLD_MINS"])))
                {
                    message = "You have not completed your workout. Are you sure you want to end your current workout?";
                    title = "Workout Incomplete";
                }
                else
                {
                    message = "Are you sure you want to end your current workout?";
                    title = "Workout Finished";
                    sessionCompleted = true;
                }

                // Choosing Cancel returns before anything changes, so the timer and tracker keep
                // running.
                if (!await _pageDialogService
                .DisplayAlertAsync(title, message,
                    "End Workout", "Cancel"))
                {
                    return;
                }
            }

            // Notifications are cancelled before ending, so no pause, vicinity or goal
            // notification remains for a closed session.
            CancelAllNotifications();

            _fileLoggerService.Info("Session manually ended");
            _analyticsService.SendEvent(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.EnumAnalyticEvent.ButtonTap,
                GetEventPropertyByTime(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.ActionTypes.EndButton));

            // EndSession does not change timerDuration, so the history page receives the elapsed
            // milliseconds at the moment of ending.
            EndSession(confirmationRequired);

            NavigationParameters parameters = new NavigationParameters
            {
                {"sessionDuration", timerDuration },
                {"sessionCompleted", sessionCompleted },
                {"pageId","SessionHistoryPage"}
            };

            // The same host-or-Prism choice as in PauseSession, keyed on the history page setting.
            if (string.IsNullOrEmpty(
                _applicationStore.Properties["SESSION_HISTORY_PAGE_NAVIGATION"].ToString()))
            {
                _eventAggregator.GetEvent<NavigationEvent>()
                .Publish(new NativeEventArgs(parameters));

            }
            else
            {
                await _navigationService.NavigateAsync(
                    _applicationStore.Properties["SESSION_HISTORY_PAGE_NAVIGATION"].ToString(),
                        parameters);
            }
        }
        #endregion

        #region CONTROL PUBLIC METHODS

        /// <summary>
        /// Cancels by the three ids read in the constructor; it is called on ending and again when
        /// the maximum time is reached.
        /// </summary>
        public void CancelAllNotifications()
        {
            _userNotificationService.Cancel(USER_PAUSE_EXPIRING_NOTE_ID);
            _userNotificationService.Cancel(USER_LEAVING_VICINITY_NOTE_ID);
            _userNotificationService.Cancel(USER_GOAL_MET_NOTE_ID);
        }
        #endregion

        /// <summary>
        /// Timer functionality. On every tick we increment our timer. The timer ticks once every second, so
        /// we increment by 1000ms. The time displayed in UI is a human readable interpretation of this
        /// accumulation.
        /// Also checks whether the user has crosses the benefits threshold; it runs an animation.
        /// </summary>
        /// <returns>True</returns>
        private bool OnSessionTimerTick()
        {
            // The threshold is read from the store on every tick, so a changed setting applies on
            // the next second.
            TimeSpan SESSION_TRACKER_THRESHOLD_MINS =
                TimeSpan.FromMinutes(
                    Convert.ToDouble(_applicationStore.Properties["SESSION_TRACKER_THRESHOLD_MINS"]));

            // Display Benefits Info and confetti animation.
            if (TimeSpan.FromMilliseconds(timerDuration) >= SESSION_TRACKER_THRESHOLD_MINS && !CreditEarned)
            {
                CreditEarned = true;
                GradientOne = Color.FromHex("#50E3C2");
                GradientTwo = Color.FromHex("#107EEB");

                _fileLoggerService.Info("Session treshold crossing detected");

                // Any stored value other than "true", ignoring case, triggers the animation, and
                // "true" is then stored.
                if (!_propertyStorageRepository
                    .Get("hasAnimation").Value.Equals("true",
                        StringComparison.OrdinalIgnoreCase))
                {

                    _eventAggregator.GetEvent<SessionCompletedEvent>()
                        .Publish();

                    _propertyStorageRepository
                    .SaveOrReplace(new PropertyStorage { Key = "hasAnimation", Value = "true" });
                    _fileLoggerService.Info("Confetti animation display started");
                    _analyticsService.SendEvent(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.EnumAnalyticEvent.Display,
                    ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.AppAction.ConfettiAnimationRendered);
                }
            }

            // Automatically end the session if it is too long
            if (TimeSpan.FromMilliseconds(timerDuration) >=
                TimeSpan.FromMinutes(Convert.ToInt32(_applicationStore.Properties["SESSION_TRACKER_MAX_SESSION_MINS"])))
            {
                EndSessionHandler(false);
                SessionActive = false;
                _fileLoggerService.Info("SessionTimerPage. Max session time reached");
                _analyticsService.SendEvent(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.EnumAnalyticEvent.Display,
                    ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.AppAction.SessionTimeLimitReached);
                CancelAllNotifications();
            }

            LoadingVisible = false;

            // The time is formatted before the increment, so a start of 0 shows 0 and stores 1000.
            // After each tick the stored count is one second ahead of the display.
            DisplayTime = _sessionHelperService.GetReadableTime(timerDuration);

            timerDuration += 1000;
            return SessionActive;
        }
        /// <summary>
        /// Resets the confetti flag for a new session, looks up the facility, and starts the
        /// tracker at the facility's coordinates. It then reselects the session group and marks the
        /// page active and unpaused.
        /// </summary>
        private void InitializeSession(bool isNewSession)
        {
            if (isNewSession)
            {
                _propertyStorageRepository.SaveOrReplace(
                    new PropertyStorage { Key = "hasAnimation", Value = "false" });
            }

            // Start tracker around the facility location
            _facility =
                _facilityInfoService.GetFacilityByFacilityId(activeSession.FacilityId);

            //Initialize tracking job
            bool trackerStarted = _trackerService
                .StartTrackerJob(_facility.Latitude, _facility.Longitude);

            _fileLoggerService.Info("Session Tracker: SessionTimerPage: - Background tracker started? {0}", trackerStarted);

            _sessionHelperService.UpdateSessionGroupById(activeSession.SessionGroupId);

            SessionActive = true;
            SessionPaused = false;
        }

        /// <summary>
        /// Only acts on a session the helper reports as paused. An auto-paused session whose device
        /// is now within reach of the facility gets an AutoResumed entry and keeps running; every
        /// other paused case falls through to PauseSession.
        /// </summary>
        private void ValidateSessionState(ActiveSession session)
        {
            _fileLoggerService.Info("SessionTimerPage. Validating session state");

            if (!_sessionHelperService.IsSessionPaused(session))
            {
                _fileLoggerService.Info("No pause state detected");
                return;
            }

            if (_sessionHelperService.ShouldSessionBeAutoPaused(session, _facility))
            {
                LastKnownLocation location = _lastKnownLocationService.GetLastKnownLocation();

                _fileLoggerService.Info("Session has been auto-paused. Validating current location: LAT/LANG User {0}/{1}, Facility {2}/{3}",
                    location.Latitude, location.Longitude,
                    _facility.Latitude, _facility.Longitude);

                // The validity check returns a byte, which is compared with the WithinReach value
                // of DistanceStatus.
                byte distanceStatus = _locationService.GetDeviceLocationValidity(
                    location.Latitude, location.Longitude,
                    _facility.Latitude, _facility.Longitude);

                if (distanceStatus.Equals((byte)DistanceStatus.WithinReach))
                {
                    ActiveSession updatedActiveSession = new ActiveSession
                    {
                        SessionGroupId = session.SessionGroupId,
                        EntryTime = DateTime.Now,
                        EntryType = EntryType.AutoResumed,
                        Latitude = location.Latitude,
                        Longitude = location.Longitude,
                        FacilityId = _facility.FacilityId
                    };

                    _fileLoggerService.Info("User back in facility. Resuming session");

                    // Only the resume entry is stored; InitializeSession already set
                    // SessionActive, so the timer starts when the page appears.
                    _activeSessionService.SaveActiveSession(updatedActiveSession);
                    return;
                }
            }
            _fileLoggerService.Info("User still outside facility. Navigating to SessionPausePage");
            PauseSession(session);
        }

        /// <summary>
        /// Picks the analytics properties for a pause or end tap from the helper's accumulated
        /// group time, not timerDuration, in 15-minute bands up to an hour. Minutes are truncated,
        /// so 15.9 minutes counts as 15 and falls in the first band, while 16 falls in the second.
        /// </summary>
        private Dictionary<string, string> GetEventPropertyByTime(
            ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.ActionTypes action)
        {

            int minutes = (int)TimeSpan.FromMilliseconds(_sessionHelperService.GetSessionGroupAccumulatedTime()).TotalMinutes;

            if (minutes <= 15)
            {
                return action.Equals(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.ActionTypes.PauseButton)
                    ? ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.PauseSessionWithRange1
                    : ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.EndSessionWithRange1;
            }

            if (minutes <= 30)
            {
                return action.Equals(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.ActionTypes.PauseButton)
                    ? ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.PauseSessionWithRange2
                    : ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.EndSessionWithRange2;
            }

            if (minutes <= 45)
            {
                return action.Equals(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.ActionTypes.PauseButton)
                    ? ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.PauseSessionWithRange3
                    : ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.EndSessionWithRange3;
            }

            if (minutes <= 60)
            {
                return action.Equals(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.ActionTypes.PauseButton)
                    ? ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.PauseSessionWithRange4
                    : ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.EndSessionWithRange4;
            }

            if (minutes > 60)
            {
                return action.Equals(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.ActionTypes.PauseButton)
                    ? ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.PauseSessionWithGreatestRange
                    : ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.EndSessionWithGreatestRange;
            }

            return action.Equals(ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.ActionTypes.PauseButton)
                ? ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.PauseSessionWithUnknownRange
                : ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionTimerPage.EndSessionWithUnkownRange;
        }
    }
}
