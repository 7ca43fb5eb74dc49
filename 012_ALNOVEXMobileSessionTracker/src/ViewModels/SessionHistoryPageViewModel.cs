/*
 * Loads workout session history from a remote API and exposes it to a page as day-grouped lists
 * for three ranges: the current Sunday-to-Saturday week, the current calendar month, and a custom
 * range the user picks. Each range has its own cached list and goal and workout counters, and
 * RangeSelector swaps DataList and the counters between these caches. It fetches the week or month
 * only when that cache is empty. Initialize, page-focus messages and connectivity changes all lead
 * into TryInitializeHistory, which checks reachability, syncs sessions and then fetches the week.
 * Date-picker messages drive custom-range fetches, and Destroy removes the message and
 * connectivity subscriptions.
 */
using System;
using System.Threading.Tasks;
using RestSharp;
using Prism.Navigation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Logging;
using System.Linq;

using Xamarin.Essentials;
using Xamarin.Forms;

using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracker.Models.Events;
using Newtonsoft.Json;
using FFImageLoading.Forms;
using ALNOVEX.Mobile.SessionTracker.Helpers;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using Prism.AppModel;
using Prism.Events;
using Prism.Services;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Services.Model;
using Color = Xamarin.Forms.Color;
using Plugin.Connectivity;

namespace ALNOVEX.Mobile.SessionTracker.ViewModels
{
    public class SessionHistoryPageViewModel : ViewModelBase, IInitialize
    {
        private IRequestHelper _requestHelper;
        private IApplicationStore _applicationStore;
        private ISessionHelperService _sessionHelperService;
        private IFileLoggerService _fileLoggerService;
        private IAnalyticsService _analyticsService;

        /// <summary>
        /// Service base address read from the SESSION_TRACKING_URL store property; the constructor
        /// builds the RestClient from it.
        /// </summary>
        private string _endpoint;
        /// <summary>
        /// Format for day-group headers: full month name, two-digit day and four-digit year.
        /// </summary>
        private string HeaderDateFormat = "MMMM dd, yyyy";
        /// <summary>
        /// Format sent to the sessions API for range bounds: year, month and day joined by dashes.
        /// </summary>
        private string APIDateFormat = "yyyy-MM-dd";

        RestClient client;
        /// <summary>
        /// Per-range counters. Goals met is the number of days with a session at or above the
        /// threshold, and workout count is the total number of sessions. Each is captured when its
        /// range is fetched and replayed by RangeSelector.
        /// </summary>
        private int weeklyGoalsMet;
        private int monthlyGoalsMet;
        /// <summary>
        /// Copies the weekly figure until a custom range is actually fetched.
        /// </summary>
        private int customGoalsMetCount = 0;
        private int monthlyWorkoutCount;
        private int weeklyWorkoutCount;

        /// <summary>
        /// Week bounds run Sunday to Saturday because DayOfWeek counts Sunday as 0. On a Wednesday
        /// (3) the 15th, start is the 12th and end is the 18th. These and the month bounds are
        /// computed once, when the view model is created, and do not advance while it lives.
        /// </summary>
        DateTime StartOfWeek = DateTime.Today.AddDays(0 - (int)DateTime.Today.DayOfWeek);
        DateTime EndOfWeek = DateTime.Today.AddDays(6 - (int)DateTime.Today.DayOfWeek);
        /// <summary>
        /// Month bounds: on the 15th, start is today plus (1 - 15) days, which is the 1st. End adds
        /// DaysInMonth - 1 to that, giving the 30th in a 30-day month.
        /// </summary>
        DateTime StartOfMonth = DateTime.Today.AddDays(1 - DateTime.Today.Day);
        DateTime EndOfMonth = DateTime.Today.AddDays(1 - DateTime.Today.Day).AddDays(DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month) - 1);

        /// <summary>
        /// Last custom range actually fetched; DateChosen compares the picker values against it to
        /// detect a real change.
        /// </summary>
        DateTime CustomStartTime;
        DateTime CustomEndTime;
        /// <summary>
        /// Turns true on the first real custom date change and never back to false. After that, the
        /// custom cache and range stop following week and month.
        /// </summary>
        bool CustomRangeInitialized = false;


        /// <summary>
        /// Per-range caches of day groups. DataList is assigned the cache reference itself, so the
        /// page shows the cached collection.
        /// </summary>
        private ObservableCollection<SessionList> _weeklyList = new ObservableCollection<SessionList>();
        private ObservableCollection<SessionList> _monthlyList = new ObservableCollection<SessionList>();
        private ObservableCollection<SessionList> _customList = new ObservableCollection<SessionList>();

        /// <summary>
        /// Only Custom is used: its ToString name equals the "Custom" entry of RangeList, and
        /// DateChosen relies on that match.
        /// </summary>
        public enum RangeMode
        {
            Weekly = 0,
            Monthly = 1,
            Custom = 2
        }

        private bool _isSessionEarned;
        public bool IsSessionEarned
        {
            get => _isSessionEarned;
            set => SetProperty(ref _isSessionEarned, value);
        }

        private string _goalMetText;
        public string GoalMetText
        {
            get => _goalMetText;
            set => SetProperty(ref _goalMetText, value);
        }

        private int _goalMetCount;
        public int GoalMetCount
        {
            get => _goalMetCount;
            set => SetProperty(ref _goalMetCount, value);
        }

        private int _workoutCount;
        public int WorkoutCount
        {
            get => _workoutCount;
            set => SetProperty(ref _workoutCount, value);
        }

        private string _selectedRange;
        public string SelectedRange
        {
            get => _selectedRange;
            set => SetProperty(ref _selectedRange, value);
        }

        private List<string> _rangeList;
        public List<string> RangeList
        {
            get => _rangeList;
            set => SetProperty(ref _rangeList, value);
        }

        private bool _toggleDatePickers;
        public bool ToggleDatePickers
        {
            get => _toggleDatePickers;
            // Also sets ToggleDateViews to the opposite value, so either the date pickers or the
            // fixed range dates are visible, never both.
            set
            {
                SetProperty(ref _toggleDatePickers, value);
                RaisePropertyChanged(nameof(ToggleDatePickers));
                ToggleDateViews = !value;
            }
        }

        private bool _toggleDateViews = true;
        public bool ToggleDateViews
        {
            get => _toggleDateViews;
            set => SetProperty(ref _toggleDateViews, value);
        }

        /// <summary>
        /// Besides driving the view, TryInitializeHistory uses this as its loaded flag. It decides
        /// between a full fetch and a redisplay of cached data.
        /// </summary>
        private bool _listIsPopulated;
        public bool ListIsPopulated
        {
            get => _listIsPopulated;
            set => SetProperty(ref _listIsPopulated, value);
        }

        private bool _listIsEmpty;
        public bool ListIsEmpty
        {
            get => _listIsEmpty;
            set => SetProperty(ref _listIsEmpty, value);
        }

        /// <summary>
        /// Starts true so the spinner shows until the first load finishes or the connection is
        /// found missing.
        /// </summary>
        private bool _spinnerVisible = true;
        public bool SpinnerVisible
        {
            get => _spinnerVisible;
            set => SetProperty(ref _spinnerVisible, value);
        }

        /// <summary>
        /// Bound to the date pickers. RangeSelector sets them to the week or month bounds, and
        /// DateChosen reads them for custom fetches.
        /// </summary>
        private DateTime _startTime;
        public DateTime StartTime
        {
            get => _startTime;
            set => SetProperty(ref _startTime, value);
        }

        private DateTime _endTime;
        public DateTime EndTime
        {
            get => _endTime;
            set => SetProperty(ref _endTime, value);
        }

        /// <summary>
        /// While set, the date-picker message handlers do nothing.
        /// </summary>
        private bool _noInternetConnection;
        public bool NoInternetConnection
        {
            get => _noInternetConnection;
            set => SetProperty(ref _noInternetConnection, value);
        }

        private ObservableCollection<SessionList> _dataList;
        public ObservableCollection<SessionList> DataList
        {
            get => _dataList;
            set => SetProperty(ref _dataList, value);
        }

        private bool _workoutCompleteVisible;
        public bool WorkoutCompleteVisible
        {
            get => _workoutCompleteVisible;
            set => SetProperty(ref _workoutCompleteVisible, value);
        }

        private Thickness _workoutCompletePadding;
        public Thickness WorkoutCompletePadding
        {
            get => _workoutCompletePadding;
            set => SetProperty(ref _workoutCompletePadding, value);
        }

        /// <summary>
        /// Stores dependencies, reads the endpoint and defaults the range to "This Week". It also
        /// subscribes to connectivity changes and three MessagingCenter messages, all of which
        /// Destroy removes.
        /// </summary>
        public SessionHistoryPageViewModel(
            IRequestHelper requestHelper,
            INavigationService navigationService,
            ILoggerFacade logger,
            IApplicationStore applicationStore,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            ISessionHelperService sessionHelperService,
            IFileLoggerService fileLoggerService,
            IAnalyticsService analyticsService
            ) : base(
                navigationService,
                logger,
                eventAggregator,
                pageDialogService
                )
        {
            _requestHelper = requestHelper;
            _applicationStore = applicationStore;
            _sessionHelperService = sessionHelperService;
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticsService;
            _analyticsService.SetPageName(AnalyticEventProperties.SessionHistoryPage.PageName);
            
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            _endpoint = _applicationStore.Properties["SESSION_TRACKING_URL"].ToString();
            client = new RestClient(_endpoint);

            this.DataList = null;
            monthlyWorkoutCount = 0;

            // Backing fields are set directly, so no change notification is raised; the pickers
            // start on the current week.
            _startTime = StartOfWeek;
            _endTime = EndOfWeek;

            _rangeList = new List<string>
            {
                "This Week",
                "This Month",
                "Custom"
            };

            // Start on "This Week", matching the weekly list that TryInitializeHistory loads
            // first.
            _selectedRange = _rangeList[0];

            // Unfocus messages from the range selector and the custom date pickers drive range
            // switching and custom fetches; a page focus message triggers a reload.
            MessagingCenter.Subscribe<UnfocusedTriggerAction>(this, "changeDateRange", DoneSelectingRange);
            MessagingCenter.Subscribe<UnfocusedDatePickerEvent>(this, "changeCustomDate", DoneSelectingCustomDate);
            MessagingCenter.Subscribe<ContentPage>(this, "FocusChanged", HasFocus);

            CustomRangeInitialized = false;

        }

        /// <summary>
        /// async void event handler. On every network change it updates the flag and reruns
        /// TryInitializeHistory, which does its own reachability check rather than relying on
        /// NetworkAccess.
        /// </summary>
        private async void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            NoInternetConnection = e.NetworkAccess == NetworkAccess.None;
            _fileLoggerService.Info(
                "Connectivity state changed. Internet available? {0}",
                e.NetworkAccess != NetworkAccess.None);
                
            await TryInitializeHistory();
        }

        private void DoneSelectingCustomDate(UnfocusedDatePickerEvent obj)
        {
            _fileLoggerService.Info("Custom date range selected");
            if (!NoInternetConnection)
            {
                DateChosen(obj);
            }
        }

        /// <summary>
        /// Offline, the new selection is not applied here. A later connectivity change or page
        /// focus reruns TryInitializeHistory, which calls RangeSelector for any range other than
        /// the week.
        /// </summary>
        private async void DoneSelectingRange(UnfocusedTriggerAction obj)
        {
            if (!NoInternetConnection)
            {
                await RangeSelector(obj);
            }
        }

        public void Initialize(INavigationParameters parameters)
        {
            // Not awaited, so the banner flags and logging below run while history loads.
            TryInitializeHistory();

            // The completion banner shows only when navigation passed a sessionDuration parameter.
            // Otherwise Thickness(0, 20) adds 20 top and bottom and none at the sides.
            WorkoutCompleteVisible = parameters.ContainsKey("sessionDuration");
            WorkoutCompletePadding = WorkoutCompleteVisible ?
                                     new Thickness(0) :
                                     new Thickness(0, 20);
            _fileLoggerService.Info("Navigated to {0}", "SessionHistoryPage");

            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.PageHit, null);
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            _fileLoggerService.Info("Navigating away from {0}", "SessionHistoryPage");

            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.PageExit, null);
        }

        /// <summary>
        /// Central load path; returns true only when a first full fetch completed. With the host
        /// reachable (port 80, 5 s timeout) and no prior load, it syncs sessions and then fetches
        /// the week. ListIsPopulated is set before the awaits, so focus or connectivity events
        /// arriving mid-load take the redisplay branch instead of fetching again. An empty week
        /// leaves ListIsPopulated false, so the next trigger fetches again.
        /// </summary>
        async Task<bool> TryInitializeHistory()
        {
            NoInternetConnection = !(await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000));
            SpinnerVisible = !NoInternetConnection;
            var success = false;

            if (!NoInternetConnection)
            {
                if (!ListIsPopulated)
                {
                    ListIsPopulated = true;
                    await _sessionHelperService.SyncSessions();

                    _fileLoggerService.Info("Getting History data");
                    await GetWeekSessions();

                    if (!CustomRangeInitialized)
                    {
                        // Before any custom change, the custom cache points at the weekly list and
                        // takes its goal count.
                        _customList = _weeklyList; // Default to weekly
                        customGoalsMetCount = weeklyGoalsMet;
                    }

                    // If month or custom was selected, show that range; the weekly fetch has just
                    // set DataList to the week.
                    if (SelectedRange != _rangeList[0])
                    {
                        await RangeSelector(null);
                    }
                    success = true;
                }
                else
                {
                    // Already loaded: redisplay through RangeSelector, which re-checks
                    // reachability and fetches week or month only if its cache is empty.
                    SpinnerVisible = false;
                    ListIsEmpty = false;
                    ListIsPopulated = true;
                    await RangeSelector(null);
                }
            }
            else
            {
                // Offline: clear the display. ListIsEmpty stays false, so the empty-history state
                // is not shown for a missing connection.
                DataList = null;
                WorkoutCount = 0;
                GoalMetCount = 0;
                ListIsEmpty = false;
            }

            return success;
        }

        /// <summary>
        /// Removes every subscription made in the constructor. Without this, messages and
        /// connectivity changes would keep calling into this instance.
        /// </summary>
        public override void Destroy()
        {
            MessagingCenter.Unsubscribe<ContentPage>(this, "FocusChanged");
            MessagingCenter.Unsubscribe<UnfocusedTriggerAction>(this, "changeDateRange");
            MessagingCenter.Unsubscribe<UnfocusedDatePickerEvent>(this, "changeCustomDate");
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void HasFocus(ContentPage obj)
        {
            TryInitializeHistory();
        }


        /// <summary>
        /// Fetches only in Custom mode, and only when the picker values differ from the last
        /// fetched range, so an unfocus with no change makes no request. The first real change sets
        /// CustomRangeInitialized.
        /// </summary>
        private async void DateChosen(object obj)
        {
            if (SelectedRange != RangeMode.Custom.ToString())
            {
                return;
            }

            if (CustomEndTime != EndTime || CustomStartTime != StartTime) //An actual date change event
            {
                if (!CustomRangeInitialized)
                {
                    CustomRangeInitialized = true;
                }

                CustomStartTime = StartTime;
                CustomEndTime = EndTime;
                ListIsEmpty = false;
                SpinnerVisible = true;
                await GetCustomSessions(CustomStartTime, CustomEndTime);
            }

        }

        #region Date Range Selection

        /// <summary>
        /// Points DataList, the date fields and the counters at the selected range's cache. Week
        /// and month fetch only when their cache is empty, so an empty range is refetched on each
        /// selection; custom never fetches here. A non-empty range returns early; otherwise control
        /// falls to the shared empty-state block at the end. The args parameter is not read.
        /// </summary>
        public async Task RangeSelector(object args)
        {
            var hasConnection = await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000);
            NoInternetConnection = !hasConnection;
            SpinnerVisible = !NoInternetConnection;

            // The display is cleared, but execution continues into the range branches below, which
            // reassign DataList from the caches.
            if (NoInternetConnection)
            {
                DataList = null;
                WorkoutCount = 0;
                GoalMetCount = 0;
            }

            if (SelectedRange == "This Month")
            {
                if (_monthlyList?.Count == 0)
                {
                    await GetMonthSessions();
                }

                ToggleDatePickers = false;
                StartTime = StartOfMonth;
                EndTime = EndOfMonth;

                // Until a custom change happens, the custom range and cache follow the last week
                // or month shown.
                if (!CustomRangeInitialized)
                {
                    CustomStartTime = StartOfMonth;
                    CustomEndTime = EndOfMonth;
                    _customList = _monthlyList;
                }

                DataList = _monthlyList;

                if (_monthlyList?.Count > 0)
                {
                    ListIsPopulated = true;
                    ListIsEmpty = false;
                    WorkoutCount = monthlyWorkoutCount;
                    GoalMetCount = monthlyGoalsMet;
                    
                    Console.WriteLine("MONTHLY WORKOUTS - " + WorkoutCount);
                    SpinnerVisible = false;
                    return;
                }
                else
                {
                    _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.EmptySessionHistory, AnalyticEventProperties.SessionHistoryPage.MonthHistorySelection);
                }
            }

            else if (SelectedRange == "Custom")
            {
                ToggleDatePickers = true;

                DataList = _customList;

                // Before the first custom change, the pickers keep the previous range's dates and
                // DataList shows the mirrored week or month list. The counters are then left as
                // they were unless that list is empty, and the empty-history event is still sent.
                if (CustomRangeInitialized)
                {
                    StartTime = CustomStartTime;
                    EndTime = CustomEndTime;

                    if (_customList?.Count > 0)
                    {
                        ListIsPopulated = true;
                        ListIsEmpty = false;
                        Console.WriteLine("CUSTOM WORKOUTS - " + CountCustomWorkout());

                        SpinnerVisible = false;
                        GoalMetCount = customGoalsMetCount;
                        // The custom total is recounted from the groups, because GetCustomSessions
                        // keeps no cached total.
                        WorkoutCount = CountCustomWorkout();
                        return;
                    }
                }

                _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.EmptySessionHistory, AnalyticEventProperties.SessionHistoryPage.CustomHistorySelection);
            }

            else if (SelectedRange == "This Week")
            {
                if (_weeklyList?.Count == 0)
                {
                    await GetWeekSessions();
                }

                ToggleDatePickers = false;
                StartTime = StartOfWeek;
                EndTime = EndOfWeek;

                if (!CustomRangeInitialized)
                {
                    CustomStartTime = StartOfWeek;
                    CustomEndTime = EndOfWeek;
                    _customList = _weeklyList;
                }

                DataList = _weeklyList;

                if (_weeklyList?.Count > 0)
                {
                    ListIsPopulated = true;
                    ListIsEmpty = false;
                    WorkoutCount = weeklyWorkoutCount;
                    
                    GoalMetCount = weeklyGoalsMet;
                    Console.WriteLine("WEEKLY WORKOUTS - " + WorkoutCount);
                    SpinnerVisible = false;
                    return;
                }
                else
                {
                    _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.EmptySessionHistory, AnalyticEventProperties.SessionHistoryPage.WeekHistorySelection);
                }
            }

            // Shared empty state for any branch that did not return. For example, a month with no
            // sessions zeroes both counters and shows the empty view.
            if (DataList == null || DataList.Count <= 0)
            {
                ListIsPopulated = false;
                ListIsEmpty = true;
                GoalMetCount = 0;
                WorkoutCount = 0;
            }

            SpinnerVisible = false;
        }

        /// <summary>
        /// Total sessions across all day groups: groups of 2 and 3 sessions give 5.
        /// </summary>
        private int CountCustomWorkout()
        {
            var num = 0;
            for (var day = 0; day < _customList.Count; day++)
            {
                for (var w = 0; w < _customList[day].Count; w++)
                {
                    num++;
                }
            }
            return num;
        }

        #endregion

        #region API Calls
        /// <summary>
        /// Fetches the fixed week bounds, rebuilds the weekly cache and shows it at once, whatever
        /// range is selected.
        /// </summary>
        public async Task GetWeekSessions()
        {
            var weeklist = new ObservableCollection<SessionList>();

            var response = await _requestHelper.GetSessions(
            StartOfWeek.ToString(APIDateFormat),
            EndOfWeek.ToString(APIDateFormat)
            );

            weeklyGoalsMet = CreateGroupedListAndCountGoalsMet(response, weeklist);

            _weeklyList = weeklist;

            Console.WriteLine("Getting Weekly Sessions - Response IsSuccessful: " + response.IsSuccessful);
            ListIsPopulated = _weeklyList.Count > 0;
            // Must follow the grouping call, which leaves the number of parsed sessions in
            // WorkoutCount; that value becomes the cached weekly total.
            weeklyWorkoutCount = WorkoutCount;
            ListIsEmpty = !ListIsPopulated;
            SpinnerVisible = false;
            GoalMetCount = weeklyGoalsMet;
            DataList = _weeklyList;
            RaisePropertyChanged(nameof(ListIsPopulated));
            RaisePropertyChanged(nameof(DataList));
        }

        /// <summary>
        /// Same flow as the weekly fetch, using the month bounds and the monthly cache.
        /// </summary>
        public async Task GetMonthSessions()
        {
            var monthlist = new ObservableCollection<SessionList>();

            var response = await _requestHelper.GetSessions(
                StartOfMonth.ToString(APIDateFormat),
                EndOfMonth.ToString(APIDateFormat)
                );

            monthlyGoalsMet = CreateGroupedListAndCountGoalsMet(response, monthlist);

            _monthlyList = monthlist;
            Console.WriteLine("Getting Monthly Sessions - Response IsSuccessful: " + response.IsSuccessful);
            ListIsPopulated = _monthlyList.Count > 0;
            // Captures the session total the grouping call just left in WorkoutCount.
            monthlyWorkoutCount = WorkoutCount;
            ListIsEmpty = !ListIsPopulated;
            SpinnerVisible = false;
            GoalMetCount = monthlyGoalsMet;
            DataList = _monthlyList;
            RaisePropertyChanged(nameof(ListIsPopulated));
            RaisePropertyChanged(nameof(DataList));
        }

        /// <summary>
        /// Clears DataList while waiting, then replaces the custom cache. WorkoutCount holds the
        /// parsed total but nothing caches it, which is why RangeSelector recounts.
        /// </summary>
        public async Task GetCustomSessions(DateTime start, DateTime end)
        {
            DataList = null;

            var response = await _requestHelper.GetSessions(
                start.ToString(APIDateFormat),
                end.ToString(APIDateFormat)
                );

            Console.WriteLine("Getting Custom Date Sessions - Response IsSuccessful: " + response.IsSuccessful);

            var customlist = new ObservableCollection<SessionList>();
            customGoalsMetCount = CreateGroupedListAndCountGoalsMet(response, customlist);
            _customList = customlist;

            ListIsPopulated = _customList.Count > 0;
            ListIsEmpty = !ListIsPopulated;
            SpinnerVisible = false;

            DataList = _customList;
            GoalMetCount = customGoalsMetCount;
        }

        /// <summary>
        /// Reads the RestReponse from the API call and returns the number of actual goals met for the time range
        /// Also fills the given list with the sessions grouped by day
        /// </summary>
        private int CreateGroupedListAndCountGoalsMet(IRestResponse response, ObservableCollection<SessionList> list)
        {
            try
            {
                var num = 0;
                // WorkoutCount is reset here and then incremented once per session as a side
                // effect; callers read it afterwards.
                WorkoutCount = 0;
                // A failed response gives 0 and leaves the list empty.
                var historyDay = response.IsSuccessful
                    ? JsonConvert.DeserializeObject<GenericResponse<FitnessSessionHistory>>(response.Content) : null;


                if (historyDay == null)
                {
                    return 0;
                }

                var reverseList = historyDay.ResponseResult.SessionHistory.ToList();

                // Days are walked from last to first in response order, and sessions within each
                // day the same way, so both come out reversed relative to the response.
                for (var day = reverseList.Count - 1; day >= 0; day--)
                {
                    var pair = reverseList[day];
                    var sessions = new SessionList(pair.Key.ToString(HeaderDateFormat));
                    sessions.GoalMetText = "";
                    var IsGoalMet = false;

                    for (var w = pair.Value.Count - 1; w >= 0; w--)
                    {
                        var session = pair.Value[w];
                        // A day counts once toward the goal total when any session lasts at least
                        // the threshold minutes. With a threshold of 30, a day holding 00:20:00
                        // and 00:45:00 sessions counts 1 goal and 2 workouts. Duration must parse
                        // as a TimeSpan, and the threshold is read from the store for each
                        // session.
                        if (TimeSpan.Parse(session.Duration).TotalMinutes >= Convert.ToInt32(_applicationStore.Properties["SESSION_TRACKER_THRESHOLD_MINS"]) && !IsGoalMet)
                        {
                            sessions.GoalMetText = "Goal Met";
                            num += 1;
                            IsGoalMet = true;
                        }

                        WorkoutCount += 1;
                        sessions.Add(session);
                    }

                    list.Add(sessions);
                }
                
                return num;

            }
            catch (Exception)
            {
            }

            // Reached only after an exception, such as an unparsable duration or a missing
            // threshold property. Day groups already added stay in the list, and WorkoutCount
            // keeps its partial count.
            return 0;
        }
        #endregion
    }


}
