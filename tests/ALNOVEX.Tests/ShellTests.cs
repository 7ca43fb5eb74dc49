using System;
using System.Collections.Generic;
using System.Linq;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.SessionTracker.Models;
using ALNOVEX.Mobile.SessionTracking.Utilities.Models;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using ALNOVEX.Shell.Model;
using ALNOVEX.Shell.ViewModels;
using ALNOVEX.Tests.Jobs;
using Newtonsoft.Json.Linq;
using Prism.Events;
using Prism.Navigation;
using Xunit;

namespace ALNOVEX.Tests
{
    /// <summary>
    /// The shell's (016) rules the job tests leave untaken: where a signed-in member lands (live session first, forced
    /// onboarding, the rewards disclaimer, the On Demand home), the menu of the benefits no job signs in with, and a
    /// sign-in whose search-info call fails.
    /// </summary>
    public class ShellTests
    {
        /// <summary>
        /// Builds <typeparamref name="T"/> with <paramref name="real"/> where a parameter takes one, else a fake. Every
        /// fake answers a method named in <paramref name="answers"/> (a value or a Func of the arguments); properties
        /// keep what was set.
        /// </summary>
        static T Build<T>(Dictionary<string, object> answers, params object[] real)
        {
            _ = TestPhone.Phone; // Device.RuntimePlatform
            var set = new Dictionary<string, object>();
            Func<string, object[], object> answer = (name, args) =>
            {
                if (answers.TryGetValue(name, out var given))
                    return given is Func<object[], object> f ? f(args) : given;
                if (name.StartsWith("set_"))
                    set[name.Substring(4)] = args[0];
                return name.StartsWith("get_") && set.TryGetValue(name.Substring(4), out var value) ? value : null;
            };
            var ctor = typeof(T).GetConstructors().Single();
            return (T)ctor.Invoke(ctor.GetParameters().Select(p => real.FirstOrDefault(p.ParameterType.IsInstanceOfType)
                ?? typeof(Fake<>).MakeGenericType(p.ParameterType).GetMethod("Create").Invoke(null, new object[] { answer })).ToArray());
        }

        const string Home = "/FitnessMasterDetailPage/CustomNavigationPage/";

        /// <summary>
        /// The login page opened with a stored account (it signs in again by itself) for a member with
        /// <paramref name="benefit"/> and <paramref name="contracts"/>; the page it then leads to.
        /// </summary>
        static string LandsOn(string benefit, string contracts, bool onboarded, bool disclaimerAccepted = false, bool liveSession = false, bool forceOnboarding = false)
        {
            var storage = new Dictionary<string, string> { ["hasLoggedIn"] = "true", ["hasOnboarding"] = onboarded ? "true" : "", ["fitRewardsDisclaimer"] = disclaimerAccepted ? "true" : "" };
            var navigated = new List<string>();
            var login = Build<FitnessLoginPageViewModel>(new Dictionary<string, object>
            {
                ["get_Properties"] = new Dictionary<string, object>
                {
                    ["NAVIGATION_KEY_ON_SUCCESSFUL_LOGOUT"] = "/CustomNavigationPage/FitnessLoginPage",
                    ["NAVIGATION_KEY_ON_SUCCESSFUL_LOGIN_FIRST_TIME"] = "/OnBoardWelcomePage",
                    ["SESSION_TIMER_NAVIGATION_LOGIN"] = Home + "SessionTimerPage",
                    ["SESSION_PAUSED_PAGE_LOGIN"] = Home + "SessionPausedPage",
                    ["FORCE_ONBOARDING"] = forceOnboarding,
                    ["APP_NAME"] = "ALNOVEXConnect"
                },
                ["Get"] = (Func<object[], object>)(a => new PropertyStorage { Key = (string)a[0], Value = storage.GetValueOrDefault((string)a[0], "") }),
                ["GetAllAccountInfoListAsync"] = new List<AccountInfo> { new AccountInfo("member", new Dictionary<string, string>()) },
                ["RenewAccountContextAsync"] = AccountContextState.Authenticated,
                ["GetFitnessAppMemberInfo"] = new FitnessAppMemberResponse { member = new Member { MemberId = "1", BenefitAttributeName = benefit, Contracts = contracts.Split(',').ToList() } },
                ["GetLatestSession"] = liveSession ? new ActiveSession() : null,
                ["IsSessionValid"] = liveSession,
                ["IsSessionPaused"] = false,
                ["ExecuteAsync"] = new UserActionRequirementResult { IsRequired = false },
                ["NavigateAsync"] = (Func<object[], object>)(a => { navigated.Add((string)a[0]); return null; })
            }, new EventAggregator());
            login.OnNavigatedTo(new NavigationParameters());
            return Assert.Single(navigated);
        }

        [Theory]
        // A live session wins over everything after it.
        [InlineData("HasActiveAndFit", "005225", false, false, true, false, Home + "SessionTimerPage")]
        // Onboarding forced by the app's setting, though the member went through it.
        [InlineData("HasActiveAndFit", "004321", true, false, false, true, "/OnBoardWelcomePage")]
        // Onboarded, a rewards contract (first or later in the list) and the disclaimer not yet accepted.
        [InlineData("HasActiveAndFit", "005225", true, false, false, false, "/FitRewardsDisclaimerPage")]
        [InlineData("HasSilverAndFit", "006100,005285", true, false, false, false, "/FitRewardsDisclaimerPage")]
        // Otherwise home, by benefit: On Demand has the dashboard.
        [InlineData("HasActiveAndFitOnDemand", "007200", true, false, false, false, Home + "DashboardPage")]
        public void SignedInMemberLandsOnTheFirstMatch(string benefit, string contracts, bool onboarded, bool disclaimerAccepted, bool liveSession, bool forceOnboarding, string page)
        {
            Assert.Equal(page, LandsOn(benefit, contracts, onboarded, disclaimerAccepted, liveSession, forceOnboarding));
        }

        [Theory]
        [InlineData("HasActiveAndFitOnDemand", "Home,Library,Account")]
        [InlineData("HasHealthyRoads", "Home,Search,History,Account")]
        [InlineData("HasExerciseRewards", "Home,Search,History,Account")]
        [InlineData(null, "Home,Search,History,Account")]
        public void MenuShowsTheEntriesOfTheBenefit(string benefit, string entries)
        {
            var properties = new Dictionary<string, object> { ["USER_HOME_PAGE"] = "SessionHomePage" };
            if (benefit != null)
                properties["BENEFIT_NAME"] = benefit;
            var menu = Build<FitnessMasterDetailPageViewModel>(new Dictionary<string, object> { ["get_Properties"] = properties }, new EventAggregator());
            var shown = new[]
            {
                ("Home", menu.ShowHomePageBtn), ("Search", menu.ShowFitnessSearchPageBtn), ("Library", menu.ShowResourceLibraryPageBtn),
                ("Workouts", menu.ShowDigitalWorkoutBtn), ("History", menu.ShowHistoryPageBtn), ("Newsletter", menu.ShowNewsLetterPageBtn),
                ("Account", menu.ShowUserProfilePageBtn), ("Rewards", menu.ShowRewardsMenu)
            };
            Assert.Equal(entries, string.Join(",", shown.Where(e => e.Item2).Select(e => e.Item1)));
        }

        [Fact]
        public void SignInGoesOnWhenTheSearchInfoCallFailsAndTheSearchGetsNoInfo()
        {
            var content = JobKit.Server.Store.Content;
            var searchInfo = content["SearchInfo"];
            content.Remove("SearchInfo"); // the Server then answers the search-info call with an error
            try
            {
                var phone = JobKit.Launch();
                phone.Wait("== FitnessLoginPage");
                phone.Execute("type 2 anna.active");
                phone.Execute("type 4 ActiveFit2024");
                phone.Tap("Log In");
                phone.Wait("== OnBoardWelcomePage");

                var saved = (IDictionary<string, object>)phone.Loop.Invoke(() => Xamarin.Forms.Application.Current.Properties["networkSearch.searchParameters"]);
                Assert.False(string.IsNullOrEmpty((string)saved["apiToken"]));
                Assert.Equal(new[] { "004321" }, (string[])saved["contracts"]);
                Assert.Null(saved["tenantCode"]);
                Assert.Null(saved["externalLinks"]);
                Assert.Equal(JTokenType.Null, ((JObject)saved["features"])["multipackageOptions"].Type);
                Assert.Equal(JTokenType.Null, ((JObject)saved["user"])["subscription"]["program"].Type);
            }
            finally
            {
                content["SearchInfo"] = searchInfo;
            }
        }
    }
}
