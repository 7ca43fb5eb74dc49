using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracker.Models.Events;
using Newtonsoft.Json;
using Prism.Navigation;
using RestSharp;
using Xunit;
using static ALNOVEX.Tests.SessionTracker.SessionWorld;

namespace ALNOVEX.Tests.SessionTracker
{
    /// <summary>The session rules of part 012 through its own classes on a SQLite file.</summary>
    public class SessionRulesTests
    {
        /// <summary>
        /// The helper reports accumulated time in milliseconds. This converts it to minutes for the
        /// range checks.
        /// </summary>
        static double Minutes(double milliseconds) => TimeSpan.FromMilliseconds(milliseconds).TotalMinutes;

        [Fact]
        public void SessionStarted31MinutesAgoIsLiveUnpausedAndPastTheGoal()
        {
            using var w = new SessionWorld();
            // A start 31 minutes ago is still live and unpaused. Its accumulated time must fall
            // between 30 and 31.5 minutes, which leaves room for the test's own run time.
            var start = w.Row(EntryType.OpenedByUser, 31);

            Assert.True(w.Helper.IsSessionValid(start));
            Assert.False(w.Helper.IsSessionPaused(start));
            Assert.InRange(Minutes(w.Helper.GetSessionGroupAccumulatedTime()), 30, 31.5);
        }

        [Fact]
        public void GoalNoteIsSetForTheMomentTheGroupReachesThirtyMinutes()
        {
            using var w = new SessionWorld();
            var start = w.Row(EntryType.OpenedByUser, 10);

            // The start was 10 minutes ago, so 20 minutes remain until the 30-minute goal. The
            // note's sixth argument, its time, must therefore lie about 20 minutes ahead, and its
            // fourth argument is the id 102.
            w.Notifier.SendGoalMetNotefication(start.SessionGroupId);

            var send = Assert.Single(w.CallsOf(w.Notes, "Send")).Args;
            Assert.Equal(("Congratulations!", 102), ((string)send[0], (int)send[3]));
            Assert.InRange(((DateTime)send[5] - DateTime.Now).TotalMinutes, 19.9, 20.01);
        }

        [Fact]
        public async Task LeavingAutoPausesAndReturningResumesWithoutCountingThePause()
        {
            using var w = new SessionWorld();
            var start = w.Row(EntryType.OpenedByUser, 10);
            var published = new List<ActiveSession>();
            // The true argument keeps the subscriber reference alive, so the list's Add delegate
            // stays subscribed for the whole test.
            w.Events.GetEvent<SessionPausedEvent>().Subscribe(published.Add, true);

            // At the facility the beacon answers true and writes no row.
            Assert.True(await w.Beacons.ProcessBeacon(FacilityLat, FacilityLon, CancellationToken.None));
            Assert.Single(w.Active.GetAllSessions());

            // Far away, the beacon answers false and writes a location-invalid WorkoutPaused row
            // in the same group. It also publishes that row, sends notes 100 and 101, cancels 102
            // (the goal note's id) and reports "In Progress".
            Assert.False(await w.Beacons.ProcessBeacon(FarLat, FacilityLon, CancellationToken.None));
            var pause = w.Active.GetLatestSession();
            Assert.Equal((EntryType.WorkoutPaused, true, start.SessionGroupId), (pause.EntryType, pause.LocationInvalid, pause.SessionGroupId));
            Assert.Equal(pause.Id, Assert.Single(published).Id);
            Assert.Equal(new[] { 100, 101 }, w.CallsOf(w.Notes, "Send").Select(c => (int)c.Args[3]).OrderBy(id => id));
            Assert.Contains(w.CallsOf(w.Notes, "Cancel"), c => (int)c.Args[0] == 102);
            Assert.Equal("In Progress", Assert.Single(w.CallsOf(w.Requests, "UpdateSession")).Args[3]);
            Assert.True(w.Helper.IsSessionPaused(start));

            // The device was away for the last 4 minutes (within the 5-minute pause limit).
            pause.EntryTime = DateTime.Now.AddMinutes(-4);
            // The backdated pause has to be saved, because the helper reads rows from the store.
            w.Active.UpdateSession(pause);
            Assert.True(await w.Beacons.ProcessBeacon(FacilityLat, FacilityLon, CancellationToken.None));

            // Active time is the 10 minutes since the start minus the 4 paused ones, so 6 minutes,
            // checked within 5.95 to 6.1.
            Assert.Equal(EntryType.AutoResumed, w.Active.GetLatestSession().EntryType);
            Assert.Equal(2, published.Count);
            Assert.False(w.Helper.IsSessionPaused(start));
            Assert.InRange(Minutes(w.Helper.GetSessionGroupAccumulatedTime()), 5.95, 6.1);
        }

        [Fact]
        public async Task ManualPauseIsLeftToTheUserWhereverTheDeviceIs()
        {
            using var w = new SessionWorld();
            var start = w.Row(EntryType.OpenedByUser, 10);
            // A manual pause is a WorkoutPaused row without the location-invalid flag. Leaving and
            // coming back then add no row to the group and send no note.
            w.Row(EntryType.WorkoutPaused, 1, start.SessionGroupId);

            await w.Beacons.ProcessBeacon(FarLat, FacilityLon, CancellationToken.None);
            await w.Beacons.ProcessBeacon(FacilityLat, FacilityLon, CancellationToken.None);

            Assert.Equal(2, w.Active.GetSessionsByGroupId(start.SessionGroupId).Count);
            Assert.Empty(w.CallsOf(w.Notes, "Send"));
        }

        [Fact]
        public void ExpiredPauseEndsTheSessionFromThePausedPage()
        {
            using var w = new SessionWorld();
            var start = w.Row(EntryType.OpenedByUser, 20);
            // The start was 20 minutes ago and the location pause 6 minutes ago, past the 5-minute
            // limit. The session is therefore already invalid before the page appears.
            var pause = w.Row(EntryType.WorkoutPaused, 6, start.SessionGroupId, true);
            Assert.False(w.Helper.IsSessionValid(start));

            // The wait ends only once a navigation is recorded and the closing row is marked
            // synced. Both are checked below.
            RunOnPhone(() =>
            {
                var page = w.PausedPage();
                page.Initialize(new NavigationParameters { { "session", pause } });
                page.OnAppearing();
            }, () => !w.Navigations.IsEmpty && w.Active.GetLatestSession().Synced);

            var end = w.Active.GetLatestSession();
            Assert.Equal((EntryType.ClosedByUser, start.SessionGroupId), (end.EntryType, end.SessionGroupId));
            Assert.Equal("SessionHistoryPage", Assert.Single(w.Navigations).Parameters.GetValue<string>("pageId"));
        }

        [Fact]
        public void SessionAtMaximumLengthEndsOnTheTimersFirstTick()
        {
            using var w = new SessionWorld();
            // On the first timer tick, a start 360 minutes ago is closed. The Server update
            // carries "Session Ended" and the navigation sets sessionCompleted.
            var start = w.Row(EntryType.OpenedByUser, 360);

            RunOnPhone(() =>
            {
                var page = w.TimerPage();
                page.Initialize(new NavigationParameters { { "session", start } });
                page.OnAppearing();
            }, () => !w.Navigations.IsEmpty && w.Active.GetLatestSession().Synced);

            var end = w.Active.GetLatestSession();
            Assert.Equal((EntryType.ClosedByUser, start.SessionGroupId), (end.EntryType, end.SessionGroupId));
            Assert.Equal("Session Ended", Assert.Single(w.CallsOf(w.Requests, "UpdateSession")).Args[3]);
            var navigation = Assert.Single(w.Navigations).Parameters;
            Assert.Equal(("SessionHistoryPage", true), (navigation.GetValue<string>("pageId"), navigation.GetValue<bool>("sessionCompleted")));
        }

        [Fact]
        public async Task HistoryGroupsPerDayNewestFirstAndCountsGoalsPerWeekAndMonth()
        {
            using var w = new SessionWorld();
            var week = new[]
            {
                ("2024-05-05", "a1", "00:20:00"), ("2024-05-05", "a2", "00:45:00"),
                ("2024-05-06", "b1", "00:31:00"), ("2024-05-06", "b2", "01:10:00"),
                ("2024-05-07", "c1", "00:10:00")
            };
            // Replies are dequeued in call order: the first serves GetWeekSessions and the second
            // GetMonthSessions.
            w.Replies.Enqueue(History(week));
            w.Replies.Enqueue(History(new[] { ("2024-05-01", "m1", "00:30:00"), ("2024-05-02", "m2", "00:29:59") }.Concat(week).ToArray()));
            var page = w.HistoryPage();

            await page.GetWeekSessions();

            // Days come newest first. Day 7 holds only 10 minutes, so it gets no "Goal Met", while
            // days 6 and 5 each have a session of 30 minutes or more.
            Assert.Equal(new[] { 7, 6, 5 }.Select(d => new DateTime(2024, 5, d).ToString("MMMM dd, yyyy")), page.DataList.Select(l => l.DayHeader));
            Assert.Equal(new[] { "", "Goal Met", "Goal Met" }, page.DataList.Select(l => l.GoalMetText));
            // Within a day, sessions are also newest first: a2 started at 09:00 and a1 at 08:00.
            Assert.Equal(new[] { "a2", "a1" }, page.DataList[2].Select(s => s.ReferenceId));
            // GoalMetCount counts days, not sessions. Three of the five sessions reach 30 minutes,
            // yet the count is 2.
            Assert.Equal((5, 2), (page.WorkoutCount, page.GoalMetCount));

            await page.GetMonthSessions();
            // The month adds m1 at exactly 30:00, which counts, and m2 at 29:59, which does not.
            // That gives 7 workouts and 3 goal days.
            Assert.Equal((7, 3), (page.WorkoutCount, page.GoalMetCount));

            // Choosing each range through RangeSelector gives the same counts as the direct calls
            // above.
            page.SelectedRange = "This Week";
            await page.RangeSelector(null);
            Assert.Equal((5, 2), (page.WorkoutCount, page.GoalMetCount));
            page.SelectedRange = "This Month";
            await page.RangeSelector(null);
            Assert.Equal((7, 3), (page.WorkoutCount, page.GoalMetCount));
        }

        /// <summary>A reply shaped like the Server's history (days oldest first, sessions in start order).</summary>
        static IRestResponse History((string Day, string Reference, string Duration)[] sessions) => new RestResponse
        {
            StatusCode = HttpStatusCode.OK,
            ResponseStatus = ResponseStatus.Completed,
            Content = JsonConvert.SerializeObject(new
            {
                ResponseMessage = "Success",
                ResponseResult = new
                {
                    SessionHistory = sessions.GroupBy(s => s.Day).OrderBy(g => g.Key).ToDictionary(g => g.Key + "T00:00:00", g => g.Select((s, i) => new
                    {
                        ReferenceId = s.Reference, FacilityName = "Gym", StartDate = $"{s.Day}T{8 + i:00}:00:00", s.Duration
                    }))
                }
            })
        };

        /// <summary>
        /// A bound source with one DateTime, used for the converter test.
        /// </summary>
        class Visit
        {
            public DateTime When { get; set; }
        }

        [Fact]
        public void DateFieldKeepsItsDateWhileItsTextIsNoDate()
        {
            var when = new DateTime(2026, 3, 4, 7, 30, 0);
            var visit = new Visit { When = when };
            var field = new Xamarin.Forms.Entry { BindingContext = visit };
            field.SetBinding(Xamarin.Forms.Entry.TextProperty, new Xamarin.Forms.Binding(nameof(Visit.When), Xamarin.Forms.BindingMode.TwoWay,
                new ALNOVEX.Mobile.SessionTracker.Converters.DateConverter()));

            // An empty text leaves the bound date as it was. A parseable text then sets the next
            // day at the same time.
            field.Text = "";
            Assert.Equal(when, visit.When);
            field.Text = when.AddDays(1).ToString();
            Assert.Equal(when.AddDays(1), visit.When);
        }

        /// <summary>Runs start on the stand-in phone's main thread with its timers sped up, until done holds.</summary>
        static void RunOnPhone(Action start, Func<bool> done)
        {
            var phone = TestPhone.Phone;
            StandIn.Device.PlatformServices.TimeScale = 20;
            try
            {
                // Start runs on the phone's main loop, and Eventually then polls done until it
                // holds.
                phone.Loop.Invoke(start);
                Assert.True(Eventually(done));
            }
            finally
            {
                StandIn.Device.PlatformServices.TimeScale = 1;
            }
        }
    }
}
