/*
 * Drives the running app through a Phone to test workout sessions, checking both what the screen
 * shows and what the Server's store holds. SignIn launches the app and brings it to the member's
 * home, timer, paused or alert page, whatever state the kept data leaves it in. StartAtGym builds
 * on SignIn: it places the device at the facility and starts a session. Other helpers work inside
 * the app: they resolve services from its Prism container on the phone's UI loop to read or
 * rewrite the stored session. They also poll the Server's store, under its lock, for what the app
 * synced. Many tests relaunch with SignIn(false) so that a session stored on the device carries
 * over into a fresh start.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ALNOVEX.Mobile.SessionTracker.DataAccess;
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracker.Models.Events;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using ALNOVEX.Stubs.Server;
using Prism;
using Prism.Events;
using Prism.Ioc;
using StandIn.Device;
using Xunit;

namespace ALNOVEX.Tests.Jobs
{
    /// <summary>
    /// Workout sessions, signed in as anna.active (home SessionHomePage), around Carlsbad Village Fitness Club
    /// (facility 1001 in the Server's data).
    /// </summary>
    public class SessionJobs
    {
        /// <summary>
        /// Positions are "latitude longitude" strings for the gps command. NearGym differs from
        /// AtGym only by 0.0105 degrees of longitude, which is about 111.3 km × cos(33.16°) ×
        /// 0.0105 ≈ 0.98 km at this latitude.
        /// </summary>
        const string AtGym = "33.1609 -117.3475";
        const string NearGym = "33.1609 -117.3580";
        const string FarAway = "33.4000 -117.6000";

        /// <summary>
        /// freshData is passed on to Launch; the tests pass false when the data stored on the
        /// device, such as a live session, must survive the relaunch. The login is typed only if
        /// the login page shows, and onboarding is walked only if the welcome page shows. The
        /// result is a phone resting on whichever of the known pages came up.
        /// </summary>
        static Phone SignIn(bool freshData = true)
        {
            var phone = JobKit.Launch(freshData);
            var pages = new[] { "== OnBoardWelcomePage", "== SessionHomePage", "== SessionTimerPage", "== SessionPausedPage", "== ALERT" };
            // A new start with the data kept signs the member in by itself.
            var screen = WaitAny(phone, pages.Prepend("== FitnessLoginPage").ToArray());
            if (screen.Contains("== FitnessLoginPage"))
            {
                phone.Execute("type 2 anna.active");
                phone.Execute("type 4 ActiveFit2024");
                phone.Tap("Log In");
                screen = WaitAny(phone, pages);
            }
            if (screen.Contains("== OnBoardWelcomePage"))
            {
                // Four taps on element 1 advance the welcome pages before the final button is
                // tapped.
                for (var i = 0; i < 4; i++)
                    phone.Execute("tap 1");
                phone.Tap("Let's Get Started");
                phone.Wait("== SessionHomePage");
            }
            return phone;
        }

        /// <summary>
        /// Polls the screen every 100 ms for up to 30 s and returns the first screen text
        /// containing any of the given strings. The timeout message includes the last screen seen,
        /// so a failure shows where the app actually was.
        /// </summary>
        static string WaitAny(Phone phone, params string[] texts)
        {
            var end = DateTime.UtcNow.AddSeconds(30);
            string screen;
            do
            {
                screen = phone.Show();
                // The app asks for a review now and then; the member declines.
                if (screen.Contains("Enjoying ALNOVEXConnect?"))
                    screen = phone.Tap("Not now");
                // Tap returns the new screen text, so after the review prompt is declined the
                // check runs on the screen behind it.
                if (texts.Any(screen.Contains))
                    return screen;
                Thread.Sleep(100);
            }
            while (DateTime.UtcNow < end);
            throw new TimeoutException("none of " + string.Join(", ", texts) + ":\n" + screen);
        }

        /// <summary>
        /// The first fix at the facility is what makes the Start Workout button appear on the home
        /// page.
        /// </summary>
        static Phone StartAtGym()
        {
            var phone = SignIn();
            Gps(phone, AtGym);
            phone.Wait("button Start Workout");
            phone.Tap("Start Workout");
            phone.Wait("== SessionTimerPage");
            // The tracker now follows the device: a fix inside the facility becomes the last known location.
            Gps(phone, AtGym);
            return phone;
        }

        /// <summary>Moves the device; the map on the home page takes the position from part 017's map renderer.</summary>
        static string Gps(Phone phone, string at) => phone.Execute("gps " + at);

        /// <summary>
        /// The service comes from the running app's own container, and the resolve runs on the
        /// phone's loop rather than on the test thread.
        /// </summary>
        static T App<T>(Phone phone) => phone.Loop.Invoke(() => ((PrismApplicationBase)Xamarin.Forms.Application.Current).Container.Resolve<T>());

        /// <summary>
        /// The group id read here is matched against the Server's ReferenceId in OnServer.
        /// </summary>
        static string GroupId(Phone phone) => App<IActiveSessionService>(phone).GetLatestSession().SessionGroupId;

        /// <summary>The live session as stored on the device, moved back in time.</summary>
        static void StartedEarlier(Phone phone, TimeSpan by)
        {
            // Every row of the latest session's group gets its EntryTime shifted back by the same
            // amount and is saved. After a relaunch the app therefore sees a session that has
            // already run that long. The update runs inside Loop.Invoke, so the store is only
            // touched on the app's loop.
            var sessions = App<IActiveSessionService>(phone);
            phone.Loop.Invoke(() =>
            {
                foreach (var row in sessions.GetSessionsByGroupId(sessions.GetLatestSession().SessionGroupId))
                {
                    row.EntryTime -= by;
                    sessions.UpdateSession(row);
                }
            });
        }

        /// <summary>
        /// Returns the member's synced session with this group id, or null while it has not reached
        /// the Server yet. The read takes the store's lock, the same lock the end-of-session test
        /// holds to keep the Server from answering.
        /// </summary>
        static Session OnServer(string groupId)
        {
            var store = JobKit.Server.Store;
            lock (store)
                return store.Sessions.FirstOrDefault(s => s.Username == "anna.active" && s.ReferenceId == groupId);
        }

        /// <summary>
        /// Polls done every 100 ms and throws a TimeoutException carrying the given description
        /// once 30 s pass. The check runs before the deadline test, so a condition that is already
        /// true returns at once.
        /// </summary>
        static void Until(Func<bool> done, string what)
        {
            var end = DateTime.UtcNow.AddSeconds(30);
            while (!done())
            {
                if (DateTime.UtcNow > end)
                    throw new TimeoutException(what);
                Thread.Sleep(100);
            }
        }

        [Fact]
        public void HomeListsNearbyFacilitiesAndOffersStartOnlyAtOne()
        {
            var phone = SignIn();
            var screen = Gps(phone, AtGym);
            screen = phone.Wait("button Start Workout");
            // Standing at the facility, its card lists the distance as 0 mi.
            Assert.Contains("Village Fitness\n2975 Roosevelt St\nCarlsbad, CA 92008\n0 mi", screen);

            Gps(phone, NearGym);
            screen = phone.Wait("Village Fitness");
            // Until is used here because the card stays on screen and only the button disappears,
            // and Wait only waits for text to appear.
            Until(() => !phone.Show().Contains("Start Workout"), "start still offered 1 km away");

            Gps(phone, FarAway);
            phone.Wait("There are no fitness centers around you.");

            // The denial is followed by a relaunch with data kept; the finally block re-allows
            // location so the denial does not outlive this test.
            phone.Execute("deny location");
            try
            {
                phone = SignIn(false);
                Gps(phone, AtGym);
                screen = phone.Wait("button Allow Location");
                Assert.DoesNotContain("Start Workout", screen);
                phone.Tap("Allow Location");
                // While location stays denied, tapping Allow Location leaves the prompt on screen.
                Assert.Contains("Allow Location", phone.Show());
            }
            finally
            {
                phone.Execute("allow location");
            }
        }

        [Fact]
        public void StartingASessionRunsTheTimerAndSyncsIt()
        {
            var phone = StartAtGym();
            // The Server is read once right after this, without polling, so the start must already
            // be synced by the time the timer shows two seconds.
            phone.Wait("00:00:02");

            var session = OnServer(GroupId(phone));
            Assert.NotNull(session);
            Assert.Equal("1001", session.Fields["FacilityId"]);
            // Duration stays null until the session ends; Counts relies on the same rule to skip
            // unfinished sessions.
            Assert.Null(session.Duration);
        }

        [Fact]
        public void LeavingPausesAndComingBackResumes()
        {
            var phone = StartAtGym();

            // Moving about 1 km away pauses the session on its own. That pause offers no Resume
            // button and raises a Goal Not Met notification.
            Gps(phone, NearGym);
            var screen = phone.Wait("== SessionPausedPage");
            Assert.Contains("left the fitness center", screen);
            Assert.DoesNotContain("Resume Workout", screen);
            phone.Wait("notification Goal Not Met");

            // Coming back resumes without a tap, whereas the manual pause below offers Resume
            // Workout.
            Gps(phone, AtGym);
            phone.Wait("== SessionTimerPage");

            phone.Tap("Pause Workout");
            screen = phone.Wait("== SessionPausedPage");
            Assert.Contains("currently paused", screen);
            phone.Tap("Resume Workout");
            phone.Wait("== SessionTimerPage");
            Assert.Contains("Pause Workout", phone.Show());
        }

        [Fact]
        public void APauseExpiresAndEndsTheSession()
        {
            var phone = StartAtGym();
            var groupId = GroupId(phone);
            // TimeScale is raised to 60 so the pause-expiring notification arrives within the
            // wait; the finally block puts it back to 1 for the steps that follow.
            PlatformServices.TimeScale = 60;
            try
            {
                phone.Tap("Pause Workout");
                phone.Wait("== SessionPausedPage");
                phone.Wait("notification Pause Expiring");
            }
            finally
            {
                PlatformServices.TimeScale = 1;
            }

            // Back at the start a minute before the pause runs out.
            StartedEarlier(phone, TimeSpan.FromMinutes(4));
            phone = SignIn(false);
            // After the relaunch either the paused page or the expiry message may show first. The
            // expiry message is then waited for with the longer limit of 90.
            WaitAny(phone, "== SessionPausedPage", "Session Expired");
            phone.Wait("Session Expired", 90);
            phone.Tap("OK");
            phone.Wait("== SessionHistoryPage");

            // The app's own validity check must reject the latest session, and the Server must
            // eventually record an end date for it.
            Assert.False(phone.Loop.Invoke(() => App<ISessionHelperService>(phone).IsSessionValid(App<IActiveSessionService>(phone).GetLatestSession())));
            Until(() => OnServer(groupId)?.EndDate != null, "the server did not end the session");
        }

        [Fact]
        public void TheGoalIsCreditedNotifiedAndCelebratedOnce()
        {
            var phone = StartAtGym();
            // 29 min 40 s back leaves 20 s before the 30 minutes that Counts treats as a met goal,
            // so the timer reads 00:29:4x after the relaunch.
            StartedEarlier(phone, TimeSpan.FromMinutes(29) + TimeSpan.FromSeconds(40));

            phone = SignIn(false);
            var celebrations = 0;
            var events = App<IEventAggregator>(phone);
            // The counter is subscribed with keepSubscriberReferenceAlive set to true, so the
            // lambda is not collected before the count is checked. Interlocked keeps the count
            // exact on whichever thread the event is published.
            Action count = () => Interlocked.Increment(ref celebrations);
            phone.Loop.Invoke(() => events.GetEvent<SessionCompletedEvent>().Subscribe(count, true));
            phone.Wait("== SessionTimerPage");
            Assert.Contains("00:29:4", phone.Wait("00:29:4"));

            // A resume sets the goal note again for the time left.
            Gps(phone, AtGym);
            phone.Tap("Pause Workout");
            phone.Tap("Resume Workout");
            phone.Wait("Goal met! This workout counts toward your goal.");
            phone.Wait("notification Congratulations!");

            // Tapping the notification while the app sleeps, then resuming, must not celebrate a
            // second time. The 1.5 s pause gives a late duplicate time to arrive before the count
            // is checked.
            phone.Execute("sleep");
            phone.Tap("Congratulations!");
            phone.Execute("resume");
            Assert.Contains("Goal met!", phone.Wait("== SessionTimerPage"));
            Thread.Sleep(1500);
            Assert.Equal(1, celebrations);
            // Unsubscribing releases the strong reference the subscription kept.
            phone.Loop.Invoke(() => events.GetEvent<SessionCompletedEvent>().Unsubscribe(count));
        }

        [Fact]
        public void EndingASessionOpensHistoryAndSixHoursEndIt()
        {
            var phone = StartAtGym();
            var groupId = GroupId(phone);

            phone.Tap("End Workout");
            // Ending before the goal raises a Workout Incomplete alert, and Cancel keeps the
            // session on the timer page. The next End Workout tap opens that alert again.
            Assert.Contains("Workout Incomplete", phone.Wait("== ALERT"));
            phone.Tap("Cancel");
            phone.Wait("== SessionTimerPage");
            phone.Tap("End Workout");
            // The Server, logging what it is sent, answers only once the history page's sync has met the end on its way.
            var console = Console.Out;
            var sent = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(sent));
            JobKit.Server.LogRequests = true;
            // While the lock is held, the confirming tap and the history page's first sync both
            // wait on the Server; the one-second pause lets the history sync go out before the
            // lock is released.
            lock (JobKit.Server.Store)
            {
                phone.Tap("End Workout");
                phone.Wait("== SessionHistoryPage");
                Thread.Sleep(1000);
            }
            // The group's local rows are removed once the end has been synced.
            Until(() => App<IActiveSessionService>(phone).GetSessionsByGroupId(groupId).Count == 0, "the end was not synced");
            Thread.Sleep(1000);
            JobKit.Server.LogRequests = false;
            Console.SetOut(console);
            // Exactly one PUT to sessiontracking means the end was sent once, even though it
            // overlapped the history sync.
            Assert.Equal(1, sent.ToString().Split('\n').Count(line => line.StartsWith("PUT sessiontracking")));
            Assert.Equal("Session Ended", OnServer(groupId).SessionEndAction);

            phone = SignIn(false);
            Gps(phone, AtGym);
            phone.Wait("button Start Workout");
            phone.Tap("Start Workout");
            phone.Wait("== SessionTimerPage");
            groupId = GroupId(phone);
            // A second session is shifted back to 5 s short of 360 minutes. After the relaunch it
            // passes six hours, ends on its own with Workout complete!, and the Server gets a
            // duration beginning 06:00.
            StartedEarlier(phone, TimeSpan.FromMinutes(360) - TimeSpan.FromSeconds(5));
            phone = SignIn(false);
            var screen = phone.Wait("== SessionHistoryPage");
            Assert.Contains("Workout complete!", screen);
            Until(() => OnServer(groupId)?.Duration?.StartsWith("06:00") == true, "the server did not get six hours");
        }

        [Fact]
        public void HistoryListsRangesFromTheServer()
        {
            var phone = SignIn();
            phone.Execute("menu");
            phone.Tap("Workout History");
            phone.Wait("== SessionHistoryPage");
            // The week starts on Sunday, since DayOfWeek is 0 then. On a Wednesday, for example,
            // it goes back 3 days.
            var week = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
            phone.Wait(Counts(week, week.AddDays(6)));

            // Numbered finds the range picker's element number; item 1 is checked against the
            // calendar month's counts.
            phone.Execute("pick " + Numbered(phone, "] picker Range")[0] + " 1");
            // The 1st of this month: on the 15th, AddDays(1 - 15) goes back 14 days.
            var month = DateTime.Today.AddDays(1 - DateTime.Today.Day);
            var screen = phone.Wait(Counts(month, month.AddMonths(1).AddDays(-1)));
            Assert.Contains("-- " , screen);
            Assert.Contains("Goal Met", screen);

            // Item 2 makes the dates editable; the start is typed in, and the end date is read
            // back from the last date line as the page shows it.
            phone.Execute("pick " + Numbered(phone, "] picker Range")[0] + " 2");
            var from = DateTime.Today.AddDays(-3);
            phone.Execute("type " + Numbered(phone, "] date ")[0] + " " + from.ToString("yyyy-MM-dd"));
            var to = DateTime.Parse(phone.Show().Split('\n').Where(l => l.Contains("] date ")).Last().Split(' ').Last());
            phone.Wait(Counts(from, to));

            // The finally block brings the phone back online so later steps are not left offline.
            phone.Execute("offline");
            try
            {
                phone.Wait("Your workout history will show when you are back online.");
            }
            finally
            {
                phone.Execute("online");
            }
        }

        /// <summary>
        /// For each screen line containing kind, this takes the text between the first character
        /// and the first ']'. For example, "[7] picker Range" gives IndexOf(']') = 2 and
        /// Substring(1, 1) = "7".
        /// </summary>
        static string[] Numbered(Phone phone, string kind) =>
            phone.Show().Split('\n').Where(l => l.Contains(kind)).Select(l => l.Substring(1, l.IndexOf(']') - 1)).ToArray();

        /// <summary>The counts the page should show for the days from..to, from what the Server holds.</summary>
        static string Counts(DateTime from, DateTime to)
        {
            var store = JobKit.Server.Store;
            lock (store)
            {
                var days = store.Sessions.Where(s => s.Username == "anna.active" && s.Duration != null && s.StartDate >= from && s.StartDate < to.AddDays(1))
                    .GroupBy(s => s.StartDate.Date).ToList();
                return "Workouts: " + days.Sum(d => d.Count()) + "\nGoals met: " + days.Count(d => d.Any(s => TimeSpan.Parse(s.Duration) >= TimeSpan.FromMinutes(30)));
            }
        }

        [Fact]
        public void ALiveSessionSurvivesSleepAndANewStart()
        {
            var phone = StartAtGym();
            // Sleep and resume keep the timer page, and a relaunch with data kept comes back to
            // it.
            phone.Execute("sleep");
            phone.Execute("resume");
            phone.Wait("== SessionTimerPage");

            phone = SignIn(false);
            phone.Wait("== SessionTimerPage");
            // A fresh fix inside the facility is given before pausing, as StartAtGym does after a
            // start.
            Gps(phone, AtGym);
            phone.Tap("Pause Workout");
            phone.Wait("== SessionPausedPage");

            phone = SignIn(false);
            // The manual pause survives a relaunch and still offers Resume.
            phone.Wait("== SessionPausedPage");
            Assert.Contains("Resume Workout", phone.Show());
        }
    }
}
