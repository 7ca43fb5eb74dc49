/*
 * Drives the home map screen that finds fitness facilities near the user and starts workout
 * sessions at one of them. Location updates, page focus messages and connectivity changes all feed
 * into HasFocus(bool), which decides whether to search again through RenderFacilitiesAroundUser,
 * re-select the closest result, or only refresh which status frame SetInfoFrameMode shows. Search
 * results are held in ClosestFacilities and mirrored as map pins in PinCollection.
 * _currentFacility holds the facility on the displayed card and is shared by card swipes, pin taps
 * and StartWorkout. A session starts from the button or by restoring a still-valid one in
 * OnAppearing; either way it is saved and control passes to the session timer page, and Destroy
 * releases the subscriptions made in the constructor.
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
using FFImageLoading.Forms;
using Newtonsoft.Json;
using PanCardView.EventArgs;
using Plugin.Connectivity;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using static ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties;
using static ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties.SessionHomePage;

namespace ALNOVEX.Mobile.SessionTracker.ViewModels
{
    public class SessionHomePageViewModel : ViewModelBase, IInitialize
    {
        private IActiveSessionService _activeSessionService;
        private IFacilityInfoService _facilityInfoService;
        private ITrackerService _trackerService;
        private ILocationService _locationService;
        private IRequestHelper _requestHelper;
        private IApplicationStore _applicationStore;
        private readonly IDeviceConfigHandler _deviceConfigHandler;
        private readonly ISessionHelperService _sessionHelperService;
        private readonly IFileLoggerService _fileLoggerService;
        private readonly IAnalyticsService _analyticsService;
        /// <summary>
        /// Source for the running facility search. Each HasFocus call that searches cancels the
        /// previous source and replaces it, and the using block in HasFocus disposes it when that
        /// search ends.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        private readonly ISessionNotificationsHelper _sessionNotificationsHelper;

        /// <summary>
        /// Index into ClosestFacilities of the card being shown; HandleMapPinClicked sets it to the
        /// index of the tapped pin's facility.
        /// </summary>
        public int SelectedCardIndex
        {
            get => _selectedCardIndex;
            set => SetProperty(ref _selectedCardIndex, value);
        }

        /// <summary>
        /// The difference between null and empty matters here: SetInfoFrameMode treats null as a
        /// failed search and shows the search error, and an empty list as a search that found no
        /// facilities.
        /// </summary>
        public IList<FacilityResponse> ClosestFacilities
        {
            get => _closestFacilities;
            set
            {
                SetProperty(ref _closestFacilities, value);
                RaisePropertyChanged();
            }
        }

        public Position GMapPosition
        {
            get => _gMapPosition;
            set => SetProperty(ref _gMapPosition, value);
        }

        /// <summary>
        /// Every assignment recomputes vicinity and mile distances for all loaded facilities and
        /// then runs HasFocus(true), so each location update can start a new search once the user
        /// has moved far enough.
        /// </summary>
        public Position CurrentLocation
        {
            get => _currentLocation;
            set
            {
                SetProperty(ref _currentLocation, value);
                CheckLocationSelectedPin();
                HasFocus(true);
            }
        }

        /// <summary>
        /// RenderCurrentFacilityInfo sets this from the displayed facility's coordinates through
        /// the backing field, so no change notification is raised for it there.
        /// </summary>
        public Position SelectedFacilityPosition
        {
            get => _selectedFacilityPosition;
            set => SetProperty(ref _selectedFacilityPosition, value);
        }

        /// <summary>
        /// Holds one CustomPin per facility in ClosestFacilities, in the same order, and is cleared
        /// before each search result is applied.
        /// </summary>
        public ObservableCollection<CustomPin> PinCollection
        {
            get => _pinCollection;
            set => SetProperty(ref _pinCollection, value);
        }

        public CustomPin SelectedPin
        {
            get => _selectedPin;
            set => SetProperty(ref _selectedPin, value);
        }

        public string GymImage
        {
            get => _gymImage;
            set => SetProperty(ref _gymImage, value);
        }

        /// <summary>
        /// Names longer than 20 characters are cut to the first 20 plus an ellipsis, so a
        /// 25-character name shows as 23 characters; a null name passes through unchanged.
        /// </summary>
        public string GymTitle
        {
            get
            {
                if (_gymTitle?.Length > 20)
                {
                    return _gymTitle.Substring(0, 20) + "...";
                }
                else
                {
                    return _gymTitle;
                }
            }
            set => SetProperty(ref _gymTitle, value);
        }

        public string GymStreetAddress
        {
            get => _gymStreetAddress;
            set => SetProperty(ref _gymStreetAddress, value);
        }

        public string GymCityZipState
        {
            get => _gymCityZipState;
            set => SetProperty(ref _gymCityZipState, value);
        }

        public string GymDistanceFromMe
        {
            get => _gymDistanceFromMe;
            set => SetProperty(ref _gymDistanceFromMe, value);
        }

        public bool FollowUser
        {
            get => _followUser;
            set => SetProperty(ref _followUser, value);
        }

        public EmbeddedResourceImageSource GradientImage
        {
            get => _gradientImage;
            set => SetProperty(ref _gradientImage, value);
        }

        public bool GymInfoVisibility
        {
            get => _gymInfoVisibility;
            set => SetProperty(ref _gymInfoVisibility, value);
        }

        public bool LocationOffVisibility
        {
            get => _locationOffVisibility;
            set => SetProperty(ref _locationOffVisibility, value);
        }

        public bool LocationDeniedVisibility
        {
            get => _locationDeniedVisibility;
            set => SetProperty(ref _locationDeniedVisibility, value);
        }

        public bool NoGymsAroundVisibility
        {
            get => _noGymsAroundVisibility;
            set => SetProperty(ref _noGymsAroundVisibility, value);
        }

        public bool SearchErrorVisibility
        {
            get => _searchErrorVisibility;
            set => SetProperty(ref _searchErrorVisibility, value);
        }

        public bool WorkoutEnabled
        {
            get => _workoutEnabled;
            set => SetProperty(ref _workoutEnabled, value);
        }

        /// <summary>
        /// True when the user is within LOCATION_RANGE_WITHIN_FACILITY of the displayed facility.
        /// CheckLocationSelectedPin sets it from _currentFacility, and HandleMapPinClicked sets it
        /// from the tapped pin.
        /// </summary>
        public bool IsWithinVincinityVisibility
        {
            get => _isWithinVincinityVisibility;
            set => SetProperty(ref _isWithinVincinityVisibility, value);
        }

        public bool NoInternetConnection
        {
            get => _noInternetConnection;
            set => SetProperty(ref _noInternetConnection, value);
        }

        public bool IsDataLoading
        {
            get => _isDataLoading;
            set => SetProperty(ref _isDataLoading, value);
        }

        /// <summary>
        /// Set from CrossConnectivity at construction and later from a reachability probe to a
        /// remote host on port 80. HasFocus and SetInfoFrameMode use this flag, not
        /// NoInternetConnection, to decide whether the page is offline.
        /// </summary>
        private bool _isConnected { get; set; }

        public ICommand StartWorkoutCommand { get; }
        public ICommand NetworkSearchCommand { get; }
        public ICommand GoToSettingsCommand { get; }
        public ICommand GetLocationPermissionCommand { get; }

        public ICommand HamburgerMenuCommand { get; }

        /// <summary>
        /// Result of the latest HasFocus check; RenderFacilitiesAroundUser reads it to decide
        /// whether a full search is needed.
        /// </summary>
        private bool _isUserLocationChanged;
        /// <summary>
        /// Anchor point for facility searches. It is set on the first check and replaced only when
        /// the user moves outside LOCATION_RANGE_WITHIN_FACILITY, and it is this point, not the
        /// live location, that is sent to GetFacilitiesAroundUser.
        /// </summary>
        private Location _userOriginalLocation;
        public ICommand CardSwipedCommand { get; }

        /// <summary>
        /// Set when the user taps a map pin, so background refreshes keep that facility instead of
        /// switching back to the closest one; it is cleared before each full search.
        /// </summary>
        private bool IsFacilityPinSelected;
        /// <summary>
        /// Becomes true once a search has been attempted, so the first RenderFacilitiesAroundUser
        /// call always searches.
        /// </summary>
        private bool _isFacilityApiCalled;
        /// <summary>
        /// Starts as an empty FacilityResponse, so reads before any search don't hit null;
        /// StartWorkout copies from it when no facility is passed.
        /// </summary>
        FacilityResponse _currentFacility = new FacilityResponse();
        private SubscriptionToken _focusEventToken;
        private int _selectedCardIndex;
        private string _gymImagePlaceHolder = "https://www.t-nation.com/system/publishing/articles/10005529/original/6-Reasons-You-Should-Never-Open-a-Gym.png";

        private IList<FacilityResponse> _closestFacilities;
        private Position _gMapPosition;
        private Position _currentLocation;
        private Position _selectedFacilityPosition;
        private ObservableCollection<CustomPin> _pinCollection = new ObservableCollection<CustomPin>();
        private CustomPin _selectedPin;
        private string _gymImage;
        private string _gymTitle;
        private string _gymStreetAddress;
        private string _gymCityZipState;
        private string _gymDistanceFromMe;
        private bool _followUser;
        private EmbeddedResourceImageSource _gradientImage;
        private bool _gymInfoVisibility;
        private bool _locationOffVisibility;
        private bool _locationDeniedVisibility;
        private bool _noGymsAroundVisibility;
        private bool _searchErrorVisibility;
        private bool _workoutEnabled = true;
        private bool _isWithinVincinityVisibility = true;
        /// <summary>
        /// These flags start true, showing the offline and loading states until SetInfoFrameMode or
        /// a connectivity change sets them.
        /// </summary>
        private bool _noInternetConnection = true;
        private bool _isDataLoading = true;
        private bool _firstInteraction = true;

        public SessionHomePageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IApplicationStore applicationStore,
            IActiveSessionService activeSessionService,
            ITrackerService trackerService,
            IFacilityInfoService facilityInfoService,
            ILocationService locationService,
            IRequestHelper requestHelper,
            IDeviceConfigHandler deviceConfigHandler,
            ISessionHelperService sessionHelperService,
            IFileLoggerService fileLoggerService,
            IAnalyticsService analyticsService,
            ISessionNotificationsHelper sessionNotificationsHelper) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _activeSessionService = activeSessionService;
            _facilityInfoService = facilityInfoService;
            _trackerService = trackerService;
            _locationService = locationService;
            _requestHelper = requestHelper;
            _applicationStore = applicationStore;
            _deviceConfigHandler = deviceConfigHandler;
            _sessionHelperService = sessionHelperService;
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticsService;
            _sessionNotificationsHelper = sessionNotificationsHelper;

            // The initial value comes from the network interface state; later checks replace it
            // with the reachability probe.
            _isConnected = CrossConnectivity.Current.IsConnected;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            // Focus messages carry a ContentPage, so they reach the HasFocus(ContentPage)
            // overload, which probes connectivity again before refreshing.
            Xamarin.Forms.MessagingCenter.Subscribe<ContentPage>(this, "FocusChanged", HasFocus);
            // Map pin taps arrive as positions through the event aggregator. Destroy removes this
            // subscription along with the two above.
            _eventAggregator.GetEvent<MapPinClickedEvent>().Subscribe(HandleMapPinClicked);

            Title = "Home";

            GradientImage = new EmbeddedResourceImageSource("ALNOVEX.Mobile.SessionTracker.Resources.whitegradient3x.png",
                typeof(SessionHomePageViewModel).GetTypeInfo().Assembly);

            StartWorkoutCommand = new DelegateCommand(NewSession);
            NetworkSearchCommand = new DelegateCommand(DisplayNetworkSearchPage);
            GoToSettingsCommand = new DelegateCommand(GoToSettings);
            GetLocationPermissionCommand = new DelegateCommand(RequestLocationPermission);

            PinCollection = new ObservableCollection<CustomPin>();

            HamburgerMenuCommand = new Command(OnHamburgerMenuClicked);
            CardSwipedCommand = new Command(OnCardSwiped);

            _analyticsService.SetPageName(SessionHomePage.PageName);

            FollowUser = true;
        }

        private void OnHamburgerMenuClicked(object obj)
        {
            // Only publishes the tap; whichever subscriber listens to HamburgerMenuClickEvent
            // opens the menu.
            _eventAggregator.GetEvent<HamburgerMenuClickEvent>().Publish(true);
        }

        public void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // The offline flag follows the interface state at once; the fuller decision waits for
            // the probe started below.
            NoInternetConnection = e.NetworkAccess == NetworkAccess.None;
            _fileLoggerService.Info("Connectivity state changed. Internet available? {0}", e.NetworkAccess == NetworkAccess.None);
            // Passing null selects the ContentPage overload, because null cannot convert to bool,
            // so a reachability probe runs before the refresh.
            HasFocus(null);
        }

        /// <summary>
        /// Prism calls this when the page is navigated to. It logs the arrival and records a
        /// page-view analytics event with no extra properties.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            _fileLoggerService.Info("Navigated to {0}", "SessionHomePage");
            _analyticsService.SendEvent(EnumAnalyticEvent.PageViewed, null);
        }

        /// <summary>
        /// Releases the three subscriptions made in the constructor before the base teardown, so
        /// focus, connectivity and pin events stop reaching this instance.
        /// </summary>
        public override void Destroy()
        {
            MessagingCenter.Unsubscribe<ContentPage>(this, "FocusChanged");
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
            _eventAggregator.GetEvent<MapPinClickedEvent>().Unsubscribe(HandleMapPinClicked);
            _fileLoggerService.Info("Navigating away from {0}", "SessionHomePage");
            _analyticsService.SendEvent(EnumAnalyticEvent.PageExited, null);
            base.Destroy();
        }

        /// <summary>
        /// Being async void, callers don't wait for this. The probe waits up to 5000 ms for the
        /// remote host on port 80, and its result replaces _isConnected before HasFocus(true)
        /// evaluates again.
        /// </summary>
        private async void HasFocus(ContentPage obj)
        {
            _isConnected = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
            HasFocus(true);
        }

        /// <summary>
        /// Central refresh decision; a false argument does nothing. Because this is async void,
        /// several calls can overlap, so the search path cancels the previous search's token before
        /// starting its own.
        /// </summary>
        public async void HasFocus(bool hasFocus)
        {
            if (hasFocus)
            {
                // IsUserLocationChanged has side effects: on first use it sets the anchor, and it
                // shows loading. The short-circuit means it runs only when the device is connected
                // and location is enabled and permitted.
                _isUserLocationChanged = _isConnected && IsLocationEnabled() && IsUserLocationChanged();

                if (!_isConnected || !IsLocationEnabled())
                {
                    // Offline, or location unavailable: show the matching status frame and skip
                    // any search.
                    SetInfoFrameMode();
                }
                else if (_currentLocation.Latitude.Equals(0) && _currentLocation.Longitude.Equals(0))
                {
                    // A position of 0,0 is the default Position, which means no location fix has
                    // arrived yet, so no search is attempted.
                    SetInfoFrameMode();
                }
                else if (ClosestFacilities == null || ClosestFacilities.Count == 0 || _isUserLocationChanged)
                {
                    // Search path, taken when there are no results yet or the user has moved.
                    try
                    {
                        // Cancels the previous search so only the newest one gets past its delay.
                        // The previous source may already have been disposed by its using block;
                        // Cancel then throws ObjectDisposedException, which is ignored.
                        cancellationTokenSource?.Cancel();
                        Console.WriteLine("Cancellation Token {0} was canceled!", cancellationTokenSource?.Token.GetHashCode());
                    }
                    catch (ObjectDisposedException e) { }

                    cancellationTokenSource = new CancellationTokenSource();
                    // The using block disposes this source once the awaited search finishes or is
                    // cancelled. The field still refers to it until the next call replaces it.
                    using (var tokenSource = cancellationTokenSource)
                    {
                        try
                        {
                            Console.WriteLine($"Task was created2!");

                            // Loading runs on the calling thread. The token passed here is what
                            // RenderFacilitiesAroundUser checks after its delay, so a newer
                            // HasFocus call can cancel this one before it touches any state.
                            await RenderFacilitiesAroundUser(cancellationTokenSource.Token);
                        }
                        catch (OperationCanceledException e)
                        {
                            // Cancellation is expected whenever a newer call supersedes this one,
                            // so it is only logged to the console.
                            Console.WriteLine("Task was canceled!");
                        }
                    }
                }
                else
                {
                    // Results already exist and the user has not moved, so only the status frames
                    // are refreshed.
                    SetInfoFrameMode();
                }
            }
        }

        /// <summary>
        /// If the latest stored session is still valid, it is resumed at once with its group id and
        /// the last saved facility, which moves the user to the timer page. Otherwise the map
        /// refresh runs.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();
            var latestSession = _activeSessionService.GetLatestSession();
            if (_sessionHelperService.IsSessionValid(latestSession))
            {
                var facility = _facilityInfoService.GetLast();
                // Keeping SessionGroupId set makes StartWorkout skip creating the session locally
                // and on the server.
                await StartWorkout(new ActiveSession { SessionGroupId = latestSession.SessionGroupId, EntryTime = DateTime.Now, EntryType = EntryType.Restored }, facility);
            }
            else
            {
                HasFocus(true);
            }
        }

        /// <summary>
        /// Requires both the device location setting and the app permission. SetInfoFrameMode
        /// checks the two separately to choose which frame to show.
        /// </summary>
        public bool IsLocationEnabled()
        {
            return _deviceConfigHandler.IsLocationEnabled() && _deviceConfigHandler.IsLocationPermissionGranted();
        }

        private async void NewSession()
        {
            // Disables the start button so repeated taps don't start a second session while this
            // one is being created.
            WorkoutEnabled = false;
            _fileLoggerService.Info("Manually starting new session");
            // The analytics properties record which six-hour band of the day the session started
            // in.
            _analyticsService.SendEvent(EnumAnalyticEvent.ButtonTapped, GetSessionStartRange());

            // A null facility makes StartWorkout build one from the displayed card.
            await StartWorkout(new ActiveSession { EntryTime = DateTime.Now, EntryType = EntryType.OpenedByUser }, null);
        }

        // Method calculates the distance between two locations
        // returns true if the calculated distance is within the specified range
        private bool IsUserWithinAllowedVicinity(Position firstPosition, Position secondPosition, double allowedRadiusInKilometers)
        {
            // CalculateDistance returns kilometres, and the result is multiplied by 1000 before it
            // is compared with the threshold. For example, 0.12 km becomes 120, which is within a
            // threshold of 150 but not of 100. Distance is symmetric, so argument order does not
            // matter.
            double calculatedDistanceInKilometers = Location.CalculateDistance(firstPosition.Latitude, firstPosition.Longitude, secondPosition.Latitude, secondPosition.Longitude, DistanceUnits.Kilometers) * 1000;
            _fileLoggerService.Info("User within facility vecinity: {0}", calculatedDistanceInKilometers <= allowedRadiusInKilometers);
            return calculatedDistanceInKilometers <= allowedRadiusInKilometers;
        }

        /// <summary>
        /// Shared by manual start and session restore. It fills in the session, creates it locally
        /// and on the server when it is new, sends the notification, stops tracker alarms and then
        /// moves to the timer page.
        /// </summary>
        private async Task StartWorkout(ActiveSession session, FacilityInfo facility)
        {
            //1. Get a facility to start a session with
            if (facility == null)
            {
                // Maps the displayed FacilityResponse onto a FacilityInfo: ClinicId becomes
                // FacilityId and ClinicParentName becomes Name. The result is saved through the
                // facility service.
                facility = new FacilityInfo
                {
                    Address = _currentFacility.Address,
                    City = _currentFacility.City,
                    PhoneNumber = _currentFacility.PhoneNumber,
                    ImageUrl = _currentFacility.ImageUrl,
                    DocId = _currentFacility.DocId,
                    FacilityId = _currentFacility.ClinicId,
                    Latitude = _currentFacility.Lat,
                    Longitude = _currentFacility.Long,
                    Name = _currentFacility.ClinicParentName,
                    Zip = _currentFacility.Zip
                };
                _facilityInfoService.SaveFacilityInfo(facility);
            }

            //2. Update latitude and longitude field for generated facility
            session.Latitude = _currentLocation.Latitude;
            session.Longitude = _currentLocation.Longitude;
            // The session stores the user's current position, not the facility's. FacilityId links
            // the session to the chosen facility, and both are used for the distance below.
            session.FacilityId = facility.FacilityId;

            //3. Get the distance from the current facility calculated by the location we track
            var distanceFromFacility = _locationService.GetDistanceFromFacility(session, facility);

            //4. Save Active Session
            if (string.IsNullOrWhiteSpace(session.SessionGroupId))
            {
                // Only a session without a group id is new, so restored sessions skip this block.
                // The new id is "Session_" followed by a fresh GUID.
                session.SessionGroupId = "Session_" + Guid.NewGuid().ToString();

                //Create the session on the server.
                session.Synced = await _requestHelper.SaveSession(session, facility, distanceFromFacility, "In Progress", new CancellationTokenSource().Token);

                // Synced records whether the server save succeeded; the session is stored locally
                // either way.
                _activeSessionService.SaveActiveSession(session);
            }

            //5. Send local notification
            if (!await _sessionNotificationsHelper.WasPermissionDenied())
            {
                // Skipped when notification permission was denied.
                _sessionNotificationsHelper.SendGoalMetNotefication(session.SessionGroupId);
            }

            _fileLoggerService.Info(
                "Session {0} started at {1}. LAT/LONG User {2}/{3}. Facility {4}/{5} ClinicId {6}.",
                session.SessionGroupId,
                session.EntryTime,
                session.Latitude,
                session.Longitude,
                facility.Latitude,
                facility.Longitude,
                facility.FacilityId);

            //6. Cancel alarms, just in case
            _trackerService.EndTrackerJob();

            //7. navigate to session timer
            var nav = new NavigationParameters
            {
                {"session", session},
                {"pageId", "SessionTimerPage"},
                {"newSession", true}
            };

            // An empty SESSION_TIMER_NAVIGATION setting means navigation is handed to native code
            // through NavigationEvent. Otherwise its value is used as the Prism navigation path,
            // with the same parameters.
            if (string.IsNullOrEmpty(_applicationStore.Properties["SESSION_TIMER_NAVIGATION"].ToString()))
            {
                _eventAggregator.GetEvent<NavigationEvent>().Publish(new NativeEventArgs(nav));
            }
            else
            {
                await _navigationService.NavigateAsync(_applicationStore.Properties["SESSION_TIMER_NAVIGATION"].ToString(), nav);
            }
        }

        /// <summary>
        /// Probes connectivity again and navigates only when the remote host answered. Otherwise it
        /// shows an alert, and _isConnected now holds false for later frame decisions.
        /// </summary>
        private async void DisplayNetworkSearchPage()
        {
            var navParams = new NavigationParameters
            {
                {"pageId", "NetworkSearchPage"}
            };

            _isConnected = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
            if (_isConnected)
            {
                _fileLoggerService.Info("Navigating to {0}", "NetworkSearchPage");
                _analyticsService.SendEvent(EnumAnalyticEvent.ButtonTapped, AnalyticEventProperties.CreateProperty(UserAction.CategoryKey, "Selected NetworkSearch"));

                // Same choice as in StartWorkout. An empty NETWORK_SEARCH_PAGE publishes
                // NavigationEvent with the pageId parameter; otherwise Prism navigates to the
                // stored path without parameters.
                if (string.IsNullOrEmpty(_applicationStore.Properties["NETWORK_SEARCH_PAGE"].ToString()))
                {
                    _eventAggregator.GetEvent<NavigationEvent>().Publish(new NativeEventArgs(navParams));
                }
                else
                {
                    await _navigationService.NavigateAsync(_applicationStore.Properties["NETWORK_SEARCH_PAGE"].ToString());
                }
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync("No Internet Connection", "Please check your internet connection and try again.", "OK");
            }
        }

        /// <summary>
        /// Runs on the caller's context. After the delay, a cancellation from a newer HasFocus call stops
        /// it before any state changes. A full facility search runs only after a move, after a
        /// failed search, or the first time. Otherwise only the closest card is re-selected, unless
        /// the user has picked a pin.
        /// </summary>
        private async Task RenderFacilitiesAroundUser(CancellationToken cancellationToken)
        {
            //delay the rendering one second because of animation
            await Task.Delay(1000);
            // If a newer HasFocus call cancelled this token during the delay, the search stops
            // here, before any property changes.
            cancellationToken.ThrowIfCancellationRequested();

            if (_firstInteraction)
            {
                // While _firstInteraction is set, the map centre is placed 0.004 degrees of
                // latitude south of the user.
                GMapPosition = new Position(_currentLocation.Latitude - 0.004, _currentLocation.Longitude);
            }

            // A full search runs after a move, when the last search failed (search error frame
            // showing), or before any search has been attempted.
            if (_isUserLocationChanged || SearchErrorVisibility || !_isFacilityApiCalled)
            {
                IsDataLoading = true;
                // A new result list invalidates any pin the user picked, so the closest facility
                // is selected again.
                IsFacilityPinSelected = false;

                // False means the search returned nothing or threw, so the frames then show the
                // search error.
                if (await InitiliazeFacilitiesAroundUser())
                {
                    InitializeCurrentFacility();
                    await RenderCurrentFacilityInfo();
                }
                else
                {
                    SetInfoFrameMode();
                }
            }
            else if (!IsFacilityPinSelected)
            {
                // No search needed and no pin picked: re-select the closest facility among the
                // stored results and refresh its card.
                InitializeCurrentFacility();
                await RenderCurrentFacilityInfo();
            }
        }

        /// <summary>
        /// Returns true on the first call, when it records the current location as the anchor. It
        /// also returns true when the current location is outside LOCATION_RANGE_WITHIN_FACILITY of
        /// the anchor, and then moves the anchor there. Distance is always measured from the last
        /// search point, not from the previous update, and both true paths turn on loading for the
        /// coming search.
        /// </summary>
        private bool IsUserLocationChanged()
        {
            var hasLocationChanged = false;

            if (_userOriginalLocation == null)
            {
                IsDataLoading = true;
                _userOriginalLocation = new Location(_currentLocation.Latitude, _currentLocation.Longitude); //First time
                hasLocationChanged = true;
            }
            else if (!IsUserWithinAllowedVicinity(new Position(_userOriginalLocation.Latitude, _userOriginalLocation.Longitude), _currentLocation, double.Parse(_applicationStore.Properties["LOCATION_RANGE_WITHIN_FACILITY"].ToString())))
            {
                IsDataLoading = true;
                _userOriginalLocation = new Location(_currentLocation.Latitude, _currentLocation.Longitude); //Iteration after first. User moved
                hasLocationChanged = true;
            }
            _fileLoggerService.Info("User location changed? {0}", hasLocationChanged);
            return hasLocationChanged;
        }

        /// <summary>
        /// Returns true when a list came back, even an empty one. Returns false when both attempts
        /// returned null or an exception was thrown. The finally block clears IsDataLoading in
        /// every case.
        /// </summary>
        private async Task<bool> InitiliazeFacilitiesAroundUser()
        {
            try
            {
                IsDataLoading = true;
                // With IsDataLoading true, SetInfoFrameMode hides every status frame unless the
                // device is offline or location is unavailable.
                SetInfoFrameMode();

                // Set before the request, so a failed search still counts as an attempt;
                // SearchErrorVisibility then drives the retry.
                _isFacilityApiCalled = true;
                FacilitiesListResponse FacilitiesList = null;

                // Makes at most two requests and stops at the first non-null list. The search is
                // centred on the anchor location, with LOCATION_RANGE_MAX as the radius.
                for (int i = 0; (FacilitiesList == null) && i < 2; i++)
                {
                    FacilitiesList = await _requestHelper.GetFacilitiesAroundUser(_userOriginalLocation, double.Parse(_applicationStore.Properties["LOCATION_RANGE_MAX"].ToString()));
                }

                // Old pins are removed whatever the outcome, so a failed search leaves the map
                // without pins.
                RemoveMapPinsForFacilities();
                if (FacilitiesList == null)
                {
                    // A null result is a failed search; keeping ClosestFacilities null makes the
                    // search error frame show.
                    ClosestFacilities = null;
                }

                // With results, distances and addresses are filled in and one pin is added per
                // facility, in list order.
                if (FacilitiesList?.Locations?.Count > 0)
                {
                    ClosestFacilities = new List<FacilityResponse>();
                    _fileLoggerService.Info("Rendering {0} facilities in Map", FacilitiesList.Locations.Count);

                    ClosestFacilities = GetAdditionalParameters(FacilitiesList.Locations);
                    AddMapPinsForFacilities(FacilitiesList);
                }
                else if (FacilitiesList != null)
                {
                    // An empty list means the search worked but found nothing, which shows the
                    // no-gyms frame.
                    ClosestFacilities = new List<FacilityResponse>();
                }

                return ClosestFacilities == null ? false : true;
            }
            catch (Exception e)
            {
                _fileLoggerService.Error($"Exception : SessionHomePageViewModel : InitiliazeFacilitiesAroundUser: ", e.Message);
                return false;
            }
            finally
            {
                IsDataLoading = false;
            }
        }

        /// <summary>
        /// Leaves _currentFacility unchanged when there are no results. Aggregate keeps the smaller
        /// Distance of each pair, so distances 2.4, 0.8 and 1.5 give the facility at 0.8. When
        /// either Distance in a pair is null, the later facility wins that comparison.
        /// </summary>
        private void InitializeCurrentFacility()
        {
            if (ClosestFacilities != null && ClosestFacilities.Count > 0)
            {
                _currentFacility = ClosestFacilities.Aggregate((fac1, fac2) => fac1.Distance < fac2.Distance & fac1.Distance != null & fac2.Distance != null ? fac1 : fac2);
            }
        }

        /// <summary>
        /// Changes each facility in place and returns the same list. A Distance of 1.23456 becomes
        /// DistanceFromMe "1.23" in the current culture's format, and a null Distance gives an
        /// empty string. FriendlyAddress reads "Address, City, State Zip".
        /// </summary>
        private List<FacilityResponse> GetAdditionalParameters(List<FacilityResponse> facilities)
        {
            foreach (FacilityResponse f in facilities)
            {
                f.DistanceFromMe = f.Distance.HasValue ? Math.Round(f.Distance.Value, 2).ToString() ?? "" : "";
                f.FriendlyAddress = string.Format("{0}, {1}, {2} {3}", f.Address, f.City, f.State, f.Zip);
            }

            return facilities;
        }

        /// <summary>
        /// Fills the card only when _currentFacility has a positive ClinicId, so the initial empty
        /// facility shows nothing. Backing fields are written directly and notifications are raised
        /// after the banners load, so the card updates in one pass. The status frames are refreshed
        /// in every case.
        /// </summary>
        private async Task RenderCurrentFacilityInfo()
        {
            if (_currentFacility?.ClinicId > 0)
            {
                _gymTitle = _currentFacility.ClinicParentName;
                _gymStreetAddress = _currentFacility.Address;
                _gymCityZipState = string.Format("{0}, {1} {2}", _currentFacility.City, _currentFacility.State, _currentFacility.Zip);
                _selectedFacilityPosition = new Position(_currentFacility.Lat, _currentFacility.Long);
                // Recomputes DistanceFromMe in miles for every facility in ClosestFacilities
                // before the distance text below reads it. This covers _currentFacility whenever
                // it came from that list.
                CheckLocationSelectedPin();
                _gymDistanceFromMe = string.Format("{0} mi", _currentFacility.DistanceFromMe);

                await RenderClosestFacilitiesBannar();

                RaisePropertyChanged(nameof(GymTitle));
                RaisePropertyChanged(nameof(GymStreetAddress));
                RaisePropertyChanged(nameof(GymCityZipState));
                RaisePropertyChanged(nameof(GymDistanceFromMe));
                RaisePropertyChanged(nameof(GymImage));
                IsDataLoading = false;
            }

            SetInfoFrameMode();
        }

        /// <summary>
        /// For each loaded facility, sets WithinVicinity using LOCATION_RANGE_WITHIN_FACILITY and
        /// overwrites DistanceFromMe with the straight-line distance in miles, rounded to two
        /// decimals. It then shows the vicinity flag of the displayed facility, and does nothing
        /// when there are no results.
        /// </summary>
        private void CheckLocationSelectedPin()
        {
            if (ClosestFacilities != null)
            {
                if (!ClosestFacilities.Count.Equals(0))
                {
                    for (int i = 0; i < ClosestFacilities.Count; i++)
                    {
                        var pin = ClosestFacilities.ElementAt(i);
                        var pinLocation = new Position(pin.Lat, pin.Long);

                        pin.WithinVicinity =
                            IsUserWithinAllowedVicinity(pinLocation, _currentLocation, double.Parse(_applicationStore.Properties["LOCATION_RANGE_WITHIN_FACILITY"].ToString()));

                        pin.DistanceFromMe =
                            Math.Round(Location.CalculateDistance(new Location(_currentLocation.Latitude, _currentLocation.Longitude), new Location(pin.Lat, pin.Long), DistanceUnits.Miles), 2).ToString();
                    }
                    IsWithinVincinityVisibility = _currentFacility?.WithinVicinity == true;
                }
            }
        }

        private void RemoveMapPinsForFacilities()
        {
            PinCollection?.Clear();
        }

        /// <summary>
        /// PositionInList is the index in facilities.Locations. That is the same list instance
        /// ClosestFacilities holds after GetAdditionalParameters, so a pin's index matches its
        /// card.
        /// </summary>
        private void AddMapPinsForFacilities(FacilitiesListResponse facilities)
        {
            if (facilities.Locations.Count > 0)
            {
                for (int i = 0; i < facilities.Locations.Count; i++)
                {
                    FacilityResponse favorite = facilities.Locations.ElementAt(i);
                    var customPin = new CustomPin
                    {
                        Position = new Position(favorite.Lat, favorite.Long),
                        Type = PinType.Place,
                        Label = favorite.ClinicParentName ?? "",
                        Address = favorite.Address,
                        PinId = favorite.ClinicId,
                        PositionInList = i,
                    };

                    PinCollection.Add(customPin);
                }
            }
        }

        /// <summary>
        /// Shows at most one status frame, chosen in this order: no connection, location switched
        /// off, permission denied, still loading (every frame hidden), search failed
        /// (ClosestFacilities null), no facilities (empty list), and otherwise the facility card.
        /// Each branch sets the other frame flags to false, so no earlier frame stays visible.
        /// </summary>
        private void SetInfoFrameMode()
        {
            if (_isConnected == false)
            {
                NoInternetConnection = true;
                GymInfoVisibility = false;
                IsDataLoading = false;
                LocationOffVisibility = false;
                SearchErrorVisibility = false;
                NoGymsAroundVisibility = false;
                LocationDeniedVisibility = false;
                return;
            }

            if (_deviceConfigHandler.IsLocationEnabled() == false)
            {
                LocationOffVisibility = true;
                IsDataLoading = false;
                NoInternetConnection = false;
                GymInfoVisibility = false;
                SearchErrorVisibility = false;
                NoGymsAroundVisibility = false;
                LocationDeniedVisibility = false;
                return;
            }

            // Checked after the location setting, so a disabled setting takes priority over a
            // denied permission.
            if (_deviceConfigHandler.IsLocationPermissionDenied())
            {
                LocationDeniedVisibility = true;
                IsDataLoading = false;
                NoInternetConnection = false;
                GymInfoVisibility = false;
                SearchErrorVisibility = false;
                NoGymsAroundVisibility = false;
                LocationOffVisibility = false;
                return;
            }

            if (IsDataLoading)
            {
                SearchErrorVisibility = false;
                LocationOffVisibility = false;
                GymInfoVisibility = false;
                NoInternetConnection = false;
                NoGymsAroundVisibility = false;
                LocationDeniedVisibility = false;
                return;
            }

            if (ClosestFacilities == null)
            {
                SearchErrorVisibility = true;
                IsDataLoading = false;
                NoInternetConnection = false;
                LocationOffVisibility = false;
                GymInfoVisibility = false;
                NoGymsAroundVisibility = false;
                LocationDeniedVisibility = false;
                return;
            }

            if (ClosestFacilities.Count == 0)
            {
                NoGymsAroundVisibility = true;
                IsDataLoading = false;
                SearchErrorVisibility = false;
                LocationOffVisibility = false;
                GymInfoVisibility = false;
                NoInternetConnection = false;
                LocationDeniedVisibility = false;
                return;
            }

            GymInfoVisibility = true;
            IsDataLoading = false;
            NoInternetConnection = false;
            LocationOffVisibility = false;
            LocationDeniedVisibility = false;
            SearchErrorVisibility = false;
            NoGymsAroundVisibility = false;
        }

        private void GoToSettings()
        {
            _deviceConfigHandler.GoToDeviceLocationSettings();
        }

        private void RequestLocationPermission()
        {
            _deviceConfigHandler.RequestLocationPermission();
        }

        /// <summary>
        /// The command parameter must be an ItemAppearingEventArgs whose Item is a
        /// FacilityResponse, or the casts throw. Swiping to the same facility, or with no item,
        /// does nothing.
        /// </summary>
        private async void OnCardSwiped(object obj)
        {
            var args = (ItemAppearingEventArgs)obj;
            var newFacility = (FacilityResponse)args.Item;

            if (newFacility == null || _currentFacility == null || newFacility.Equals(_currentFacility))
                return;

            _currentFacility = newFacility;
            FollowUser = true;
            // Other subscribers receive the facility position. The map centre is then set 0.004
            // degrees of latitude south of the facility, as on first display.
            _eventAggregator.GetEvent<FacilityCardSwipedEvent>().Publish(new Position(_currentFacility.Lat, _currentFacility.Long));
            GMapPosition = new Position(_currentFacility.Lat - 0.004, _currentFacility.Long);
            // Loads the banner images for the new card and its neighbours.
            await RenderClosestFacilitiesBannar();
        }

        /// <summary>
        /// Finds the facility whose latitude and longitude exactly equal the tapped position, so
        /// pins must carry the same coordinates as the facility list. The first match becomes the
        /// displayed card and its index goes to SelectedCardIndex. IsFacilityPinSelected keeps that
        /// card during later refreshes. Any exception, including one from a null ClosestFacilities,
        /// is logged and swallowed.
        /// </summary>
        private async void HandleMapPinClicked(Position pinLocation)
        {
            try
            {
                for (int i = 0; i < ClosestFacilities.Count; i++)
                {
                    var facility = ClosestFacilities.ElementAt(i);
                    if (facility.Lat.Equals(pinLocation.Latitude))
                    {
                        if (facility.Long.Equals(pinLocation.Longitude))
                        {
                            _selectedCardIndex = i;
                            RaisePropertyChanged(nameof(SelectedCardIndex));
                            //navigate to this facility
                            _currentFacility = facility;
                            IsFacilityPinSelected = true;
                            _fileLoggerService.Info("Pin selected from map");
                            await RenderCurrentFacilityInfo();

                            //If user is outside the location radius
                            _isWithinVincinityVisibility = IsUserWithinAllowedVicinity(_currentLocation, new Position(pinLocation.Latitude, pinLocation.Longitude), double.Parse(_applicationStore.Properties["LOCATION_RANGE_WITHIN_FACILITY"].ToString()));
                            // Vicinity is recomputed from the tapped position after the card
                            // renders, replacing the value CheckLocationSelectedPin set during
                            // that render.
                            RaisePropertyChanged(nameof(IsWithinVincinityVisibility));
                            return;
                        }
                    }

                }


            }
            catch (Exception e)
            {
                _fileLoggerService.Error("SessionHomePageViewModel: HandleMapPinClicked: ", e.Message);
            }
        }

        /// <summary>
        /// Preloads banner images for the displayed card and its neighbours, so a swipe in either
        /// direction has its image ready. Neighbours wrap around: with five facilities, index 0
        /// loads 0, 1 and 4; index 4 loads 4, 3 and 0; index 2 loads 2, 1 and 3. With fewer than
        /// three facilities, all of them are loaded.
        /// </summary>
        private async Task RenderClosestFacilitiesBannar()
        {
            if (ClosestFacilities == null)
                return;

            int facilityFistIndex = 0;
            int facilityLastIndex = ClosestFacilities?.Count - 1 ?? 0;
            int currentLocationIndex = ClosestFacilities?.IndexOf(_currentFacility) ?? 0;

            //pre load the banner for the current facility
            if (string.IsNullOrEmpty(_currentFacility?.BannerImage))
            {
                // Loading shows only while the current card's banner is missing; it is cleared at
                // the end whatever the outcome.
                IsDataLoading = true;
            }

            //if the list of facilities is not valid or if there is only 1 or 2 facilities in the list
            if (ClosestFacilities?.Count < 3)
            {
                //we iterate through the index create an array of indexes and use that
                int[] indexes = new int[ClosestFacilities?.Count ?? 0];

                for (int i = 0; i < indexes.Length; i++)
                {
                    indexes[i] = i;
                }
                await RenderBannarImage(indexes);
            }
            else if (ClosestFacilities?.Count >= 3)
            {
                if (currentLocationIndex == facilityFistIndex)
                {
                    await RenderBannarImage(currentLocationIndex, currentLocationIndex + 1, facilityLastIndex);
                }
                else if (currentLocationIndex == facilityLastIndex)
                {
                    await RenderBannarImage(currentLocationIndex, currentLocationIndex - 1, facilityFistIndex);
                }
                else
                {
                    await RenderBannarImage(currentLocationIndex, currentLocationIndex - 1, currentLocationIndex + 1);
                }
            }

            IsDataLoading = false;
        }

        /// <summary>
        /// Fetches a banner only for facilities that have none, so repeat calls reuse earlier
        /// results. A failed fetch is logged and the loop moves on to the next index.
        /// </summary>
        private async Task RenderBannarImage(params int[] indexes)
        {
            for (int i = 0; i < indexes.Length; i++)
            {
                try
                {
                    if (string.IsNullOrEmpty(ClosestFacilities[indexes[i]].BannerImage))
                    {
                        var facility = ClosestFacilities[indexes[i]];
                        facility.BannerImage = await _requestHelper.GetBannerImage(ClosestFacilities[indexes[i]].ClinicId);
                    }
                }
                catch (Exception e)
                {
                    _fileLoggerService.Error($"Exception : SessionHomePageViewModel : RenderBannarImage: ", e.Message);
                }
            }
        }

        /// <summary>
        /// Maps the local hour to one of four six-hour bands: 0–5, 6–11, 12–17 and 18–23. For
        /// example, a start at 14:30 has Hour 14 and returns StartSessionWithQuarter3.
        /// </summary>
        private Dictionary<string, string> GetSessionStartRange()
        {
            var now = DateTime.Now;

            if (now.Hour < 6)
            {
                return StartSessionWithQuarter1;
            }
            if (now.Hour < 12)
            {
                return StartSessionWithQuarter2;
            }
            if (now.Hour < 18)
            {
                return StartSessionWithQuarter3;
            }
            if (now.Hour < 24)
            {
                return StartSessionWithQuarter4;
            }

            return null;
        }
    }
}
