using System;
using System.Linq;
using Prism;
using Prism.Common;
using Prism.Ioc;
using StandIn.Device;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;
using Xunit;

namespace ALNOVEX.Tests.Jobs
{
    /// <summary>Onboarding, profile, customer service, resource library, rewards, newsletter and health pages.</summary>
    public class ProfileJobs
    {
        /// <summary>
        /// Types into the screen's numbered entries 2 and 4 by position, not by label, so any
        /// change in the login page's order moves them. Returns the screen shown after tapping Log
        /// In.
        /// </summary>
        static string SignIn(Phone phone, string username, string password)
        {
            phone.Wait("== FitnessLoginPage");
            phone.Execute("type 2 " + username);
            phone.Execute("type 4 " + password);
            return phone.Tap("Log In");
        }

        /// <summary>Taps Next through onboarding until the home page shows.</summary>
        static string Onboard(Phone phone, string home)
        {
            phone.Wait("== OnBoardWelcomePage");
            // Allows at most eight taps, each followed by a 200 ms pause, so an onboarding that
            // never reaches home ends in the final Wait instead of looping forever. The screen is
            // checked before every tap, so the loop stops as soon as home appears.
            for (var i = 0; i < 8 && !phone.Show().Contains("== " + home); i++)
            {
                // Taps whatever the screen numbers 1 on each onboarding page.
                phone.Execute("tap 1");
                System.Threading.Thread.Sleep(200);
            }
            return phone.Wait("== " + home);
        }

        static string WaitEither(Phone phone, string one, string other)
        {
            // Polls every 100 ms for up to 300 tries, about 30 seconds in all, and returns the
            // first screen holding either text. If neither appears, it falls back to
            // phone.Wait(one), so that call reports the failure.
            for (var i = 0; i < 300; i++)
            {
                var screen = phone.Show();
                if (screen.Contains(one) || screen.Contains(other))
                    return screen;
                System.Threading.Thread.Sleep(100);
            }
            return phone.Wait(one);
        }

        static void ClearLog(Phone phone)
        {
            // Clears the log under a lock on it, so a check made after the next action only sees
            // lines written after this point.
            lock (phone.Log)
                phone.Log.Clear();
        }

        static string Menu(Phone phone, string item, string page)
        {
            // Waits until the entry shows in the opened menu before tapping the line holding "tap
            // item". Returns the screen of the page the entry leads to.
            phone.Execute("menu");
            phone.Wait("tap " + item);
            phone.Tap("tap " + item);
            return phone.Wait("== " + page);
        }

        /// <summary>The scripts the web view of the page in front was given.</summary>
        static string Scripts(Phone phone) => phone.Loop.Invoke(() =>
        {
            // Runs on the phone's loop. It takes the page in front, walks its logical tree
            // depth-first and uses the first FormsWebView found. First throws if the page has
            // none.
            var page = PageUtilities.GetCurrentPage(Application.Current.MainPage);
            var web = page.LogicalChildren.SelectMany(Descendants).OfType<FormsWebView>().First();
            return string.Join("\n", web.StandInInjectedScripts);
        });

        /// <summary>
        /// Yields the element itself, then every logical descendant in depth-first order. The cast
        /// to IElementController is what exposes LogicalChildren.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Element> Descendants(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));

        /// <summary>
        /// Reads the access token from the app's IAccountContext on the phone's loop. Tests compare
        /// it with the scripts injected into a web view.
        /// </summary>
        static string Token(Phone phone) => phone.Loop.Invoke(() =>
            ((PrismApplicationBase)Application.Current).Container.Resolve<ALNOVEX.Mobile.Common.Services.Services.Interfaces.IAccountContext>().AccessToken);

        [Fact]
        public void OnboardingAsksPermissionsShowsTheDisclaimerAndIsNotShownAgain()
        {
            // Adds a contract to the stored member so the flow reaches FitRewardsDisclaimerPage.
            // The finally block removes it again because the store is shared with later tests.
            var anna = JobKit.Server.Store.FindByUsername("anna.active");
            var fine = Android.Manifest.Permission.AccessFineLocation;
            anna.Contracts.Add("005225");
            try
            {
                var phone = JobKit.Launch();
                // Location is denied before sign-in, so the first Enable Location tap only records
                // a permission request, and the page stays with its button still showing.
                phone.Execute("deny location");
                SignIn(phone, "anna.active", "ActiveFit2024");
                Assert.Contains("Welcome, Anna!", phone.Wait("== OnBoardWelcomePage"));
                phone.Tap("Next");
                var screen = phone.Wait("== OnBoardLocationInfoPage");
                Assert.Contains("Enable Location", screen);
                // The log is cleared so the Wait below matches this request only.
                ClearLog(phone);
                phone.Tap("Enable Location");
                phone.Wait("permission asked: " + fine);
                Assert.Contains("Enable Location", phone.Show());
                // Refused once, the app sends the member to its settings, where location is allowed.
                phone.Tap("Enable Location");
                // The second tap brings up the alert. Its first button opens the app's details
                // settings screen.
                phone.Wait("Location Services Disabled");
                phone.Execute("tap 1");
                phone.Wait("android.settings.APPLICATION_DETAILS_SETTINGS");
                // Sleep, allow and resume act out a member leaving for settings and coming back.
                // The test then waits for a Next button to appear.
                phone.Execute("sleep");
                phone.Execute("allow location");
                phone.Execute("resume");
                phone.Wait("button Next");
                phone.Tap("Next");
                phone.Wait("== EnableNotificationsPage");
                phone.Tap("Next");
                Assert.Contains("40,000+ Fitness Centers", phone.Wait("== OnBoardFitnessInfoPage"));
                phone.Tap("Next");
                phone.Wait("== OnBoardInstructionPage");
                phone.Tap("Let's Get Started");
                phone.Wait("== FitRewardsDisclaimerPage");
                phone.Tap("Accept");
                phone.Wait("== SessionHomePage");

                // Logging out and signing in again checks that onboarding and the disclaimer are
                // not shown a second time.
                Menu(phone, "My Account", "MyAccountPage");
                phone.Tap("toolbar Log Out");
                phone.Wait("== ALERT");
                phone.Execute("tap 1");
                SignIn(phone, "anna.active", "ActiveFit2024");
                // The second sign-in may be met by the review prompt (014), which the member puts off.
                screen = WaitEither(phone, "== SessionHomePage", "Enjoying ALNOVEXConnect?");
                if (screen.Contains("Enjoying ALNOVEXConnect?"))
                {
                    phone.Tap("Not now");
                    screen = phone.Wait("== SessionHomePage");
                }
                Assert.DoesNotContain("OnBoard", screen);
                Assert.DoesNotContain("FitRewardsDisclaimerPage", screen);
            }
            finally
            {
                // Location is allowed again and the contract removed whatever the outcome, since
                // the phone and the store are shared.
                TestPhone.Phone.Execute("allow location");
                anna.Contracts.Remove("005225");
            }
        }

        [Fact]
        public void SilverOnboardingShowsTheResourceLibraryPageAndEndsOnTheDashboard()
        {
            // A Silver member gets a shorter onboarding that includes the resource library page,
            // and it ends on DashboardPage rather than SessionHomePage.
            var phone = JobKit.Launch();
            SignIn(phone, "sam.silver", "SilverFit2024");
            phone.Wait("== OnBoardWelcomePage");
            phone.Tap("Next");
            phone.Wait("== OnBoardResourceLibraryPage");
            phone.Tap("Next");
            phone.Wait("== OnBoardFitnessInfoPage");
            phone.Tap("Let's Get Started");
            phone.Wait("== DashboardPage");
        }

        [Fact]
        public void MyAccountShowsTheMemberContactUsDialsAndProgramSelectLeadsToContactUs()
        {
            var store = JobKit.Server.Store;
            var phone = JobKit.Launch();
            // Before any sign-in, Contact Us on the login page goes through program select. Tap 1
            // picks its first program, and the two backs return to the login page.
            phone.Wait("== FitnessLoginPage");
            phone.Tap("Contact Us");
            phone.Wait("== ProgramSelectPage");
            phone.Execute("tap 1");
            Assert.Contains("Member Services", phone.Wait("== MyAccountContactUsPage"));
            phone.Execute("back");
            phone.Execute("back");

            SignIn(phone, "anna.active", "ActiveFit2024");
            Onboard(phone, "SessionHomePage");
            var screen = Menu(phone, "My Account", "MyAccountPage");
            Assert.Contains("Anna", screen);

            phone.Tap("Information");
            phone.Wait("== InformationPage");
            // While offline, Privacy Policy only raises an alert. The same tap after going online
            // loads the statement.
            phone.Execute("offline");
            phone.Tap("Privacy Policy");
            phone.Wait("== ALERT");
            phone.Execute("tap 1");
            phone.Execute("online");
            phone.Tap("Privacy Policy");
            Assert.Contains("We never sell your information.", phone.Wait("== PrivacyStatementPage"));
            phone.Execute("back");
            phone.Wait("== InformationPage");
            phone.Execute("back");

            phone.Wait("== MyAccountPage");
            phone.Tap("Language Assistance");
            Assert.Contains("Language Assistance: 555.010.0103", phone.Wait("== LanguageAssistancePage"));
            phone.Execute("back");

            phone.Wait("== MyAccountPage");
            phone.Tap("Contact Us");
            screen = phone.Wait("== MyAccountContactUsPage");
            Assert.Contains("Exercise Rewards", screen);
            // Dialing is checked from the log: a tel: line appears and carries the number's digits
            // without dashes.
            ClearLog(phone);
            phone.Tap("button 1-877-555-0143");
            phone.Wait("tel:");
            Assert.Contains(phone.Log.ToList(), l => l.Contains("18775550143"));
            phone.Execute("back");

            // Removes the benefit's own entry and changes the Default phone, so the Contact Us
            // page falls back to Member Services with the 711 button. The values saved here are
            // written back in the finally block.
            var business = store.Content["BusinessInfo"].AsObject();
            var own = business["EXERCISEREWARDS"];
            business.Remove("EXERCISEREWARDS");
            var number = business["Default"]["Phone"];
            business["Default"]["Phone"] = "711";
            try
            {
                phone.Wait("== MyAccountPage");
                phone.Tap("Contact Us");
                screen = phone.Wait("== MyAccountContactUsPage");
                Assert.Contains("Member Services", screen);
                Assert.Contains("button 711", screen);
                phone.Execute("back");
            }
            finally
            {
                business["EXERCISEREWARDS"] = own;
                business["Default"]["Phone"] = number.ToString();
            }

            phone.Wait("== MyAccountPage");
            phone.Tap("Notifications");
            // The page shows its switch disabled. Notification Settings hands off to the system's
            // notification settings screen.
            Assert.Contains("(disabled) switch on", phone.Wait("== NotificationsPage"));
            ClearLog(phone);
            phone.Tap("Notification Settings");
            phone.Wait("APP_NOTIFICATION_SETTINGS");
        }

        [Fact]
        public void CustomerServicePagesShowTheServersTexts()
        {
            var phone = JobKit.Launch();
            SignIn(phone, "anna.active", "ActiveFit2024");
            Onboard(phone, "SessionHomePage");
            // No page of the app leads to CustomerServicePage, so it is opened as a link into the
            // app would open it.
            phone.Open("CustomerServicePage");

            phone.Tap("button Privacy");
            Assert.Contains("We never sell your information.", phone.Wait("== PrivacyStatementPage"));
            phone.Execute("back");
            phone.Wait("== CustomerServicePage");
            phone.Tap("button Terms");
            Assert.Contains("User Agreement", phone.Wait("== TermsPage"));
            phone.Execute("back");
            phone.Wait("== CustomerServicePage");
            phone.Tap("button Contact Us");
            Assert.Contains("web: https://customerservice.api.example/site-content/contact-us", phone.Wait("== ContactUsPage"));
            // The Contact Us web view must have been given the member's current token.
            Assert.Contains(Token(phone), Scripts(phone));
            phone.Execute("back");
            phone.Wait("== CustomerServicePage");
            phone.Tap("button Rights");
            Assert.Contains("You have the right to respectful service", phone.Wait("== RightsAndResponsiblePage"));
            phone.Execute("back");
            phone.Wait("== CustomerServicePage");
            phone.Tap("button Editorial Policy");
            Assert.Contains("reviewed every year", phone.Wait("== EditorialPolicyPage"));
            // Tap 2 on the editorial policy page opens the staff list. Tapping one staff entry
            // shows that person's detail page.
            phone.Execute("tap 2");
            phone.Wait("== StaffListPage");
            phone.Tap("Dana Whitfield, MD Medical Director");
            Assert.Contains("Board-certified in family medicine.", phone.Wait("== StaffDetailPage"));
        }

        [Fact]
        public void ResourceLibraryOpensResourcesKeepsTheSearchAndOpensPdfs()
        {
            var phone = JobKit.Launch();
            SignIn(phone, "sam.silver", "SilverFit2024");
            Onboard(phone, "DashboardPage");
            var screen = Menu(phone, "Resource Library", "ResourceLibraryLandingPage");
            Assert.Contains("web: https://webview.api.example/resourcelibrary/ashconnect_2/resources", screen);
            Assert.Contains(Token(phone), Scripts(phone));

            // These js lines act as the web page calling back into the app: first the search info,
            // then a results link. Only the ResourcePage for rl-103 is checked.
            phone.Execute("js searchInfoCallback yoga,");
            phone.Execute("link https://webview.api.example/resourcelibrary/ashconnect_2/resources/results?q=yoga");
            phone.Wait("results?q=yoga");
            phone.Execute("js linkInfoCallback 103");
            phone.Execute("js linkInfoCallback rl-103");
            Assert.Contains("resources/rl-103", phone.Wait("== ResourcePage"));
            ClearLog(phone);
            // A PDF link on another host is handed off. The log then shows the lower-case file
            // name with the application/pdf type.
            phone.Execute("link https://api.rewards-portal.example/Tridion/SilverandFit/ExcludedProjectItems/WCMGenerated/Chair-Yoga.pdf");
            phone.Wait("chair-yoga.pdf application/pdf");
            // Two backs return to the landing page, which still shows the results URL, so the
            // search was kept.
            phone.Execute("back");
            phone.Execute("back");
            Assert.Contains("resources/results?q=yoga", phone.Wait("== ResourceLibraryLandingPage"));

            // The Digital Workouts web view also gets the token, and My Account is still reachable
            // from the menu afterwards.
            Menu(phone, "Digital Workouts", "DigitalWorkoutsLandingPage");
            Assert.Contains(Token(phone), Scripts(phone));
            Assert.Contains("toolbar Log Out", Menu(phone, "My Account", "MyAccountPage"));
        }

        [Fact]
        public void RewardsMenuShowsForPlansAndItsPagesGetTheToken()
        {
            var phone = JobKit.Launch();
            SignIn(phone, "anna.active", "ActiveFit2024");
            Onboard(phone, "SessionHomePage");
            phone.Execute("menu");
            // Rewards is a menu group whose links appear after tapping it.
            phone.Tap("tap Rewards");
            phone.Tap("link Plan Summary");
            Assert.Contains("rewards-portal.example/incentive/rewardplan", phone.Wait("== PlanSummaryPage"));
            Assert.Contains(Token(phone), Scripts(phone));
            phone.Execute("menu");
            // When the menu reopens, the group is tapped only if its Redeem Rewards link is not
            // already showing.
            if (!phone.Wait("tap Rewards").Contains("link Redeem Rewards"))
                phone.Tap("tap Rewards");
            phone.Tap("link Redeem Rewards");
            phone.Wait("== RewardPage");
            Assert.Contains(Token(phone), Scripts(phone));
            // The loaded page hides the loader; coming back to it with the same token, as Prism does when
            // it navigates to the page already in front, reloads nothing and shows no loader.
            var reward = phone.Loop.Invoke(() => (ALNOVEX.Incentive.Mobile.Module.ViewModels.RewardPageViewModel)
                PageUtilities.GetCurrentPage(Application.Current.MainPage).BindingContext);
            // The js line acts as the loaded web page asking the app to hide its loader.
            // Eventually then waits until IsNavigating turns false.
            phone.Execute("js $$hideNativeLoader loaded");
            Assert.True(SessionTracker.SessionWorld.Eventually(() => !reward.IsNavigating));
            phone.Loop.Invoke(() => reward.OnNavigatedTo(new Prism.Navigation.NavigationParameters()));
            Assert.False(reward.IsNavigating);

            var anna = JobKit.Server.Store.FindByUsername("anna.active");
            // The plans are copied before Clear empties the shared list, so the finally block can
            // add them back.
            var plans = anna.Plans.ToList();
            anna.Plans.Clear();
            try
            {
                phone = JobKit.Launch();
                SignIn(phone, "anna.active", "ActiveFit2024");
                Onboard(phone, "SessionHomePage");
                phone.Execute("menu");
                // Waiting for "tap My Account" makes sure the menu is open before checking that
                // Rewards is absent.
                Assert.DoesNotContain("Rewards", phone.Wait("tap My Account"));
            }
            finally
            {
                anna.Plans.AddRange(plans);
            }
        }

        [Fact]
        public void NewsletterOpensItsPdfAndAnEmptyBenefitShowsNone()
        {
            var phone = JobKit.Launch();
            SignIn(phone, "anna.active", "ActiveFit2024");
            Onboard(phone, "SessionHomePage");
            var screen = Menu(phone, "Newsletter", "NewsletterPage");
            Assert.Contains("Volume 12, Issue 3", screen);
            ClearLog(phone);
            phone.Tap("button View PDF");
            // View PDF asks for storage permission, then opens a VIEW intent on the newsletter
            // file.
            phone.Wait("af_q3_2021.pdf");
            Assert.Contains(phone.Log.ToList(), l => l.Contains("permission asked: android.permission.WRITE_EXTERNAL_STORAGE"));
            Assert.Contains(phone.Log.ToList(), l => l.StartsWith("opened: Intent { android.intent.action.VIEW") && l.Contains("af_q3_2021.pdf"));

            phone = JobKit.Launch();
            SignIn(phone, "sam.silver", "SilverFit2024");
            Onboard(phone, "DashboardPage");
            // A Silver member has no Newsletter entry. Opened directly, the page offers no View
            // PDF button.
            Assert.DoesNotContain("Newsletter", Menu(phone, "My Account", "MyAccountPage"));
            screen = phone.Open("NewsletterPage");
            Assert.DoesNotContain("View PDF", screen);
        }

        [Fact]
        public void HealthDataPagesAreNotReachedOnAndroid()
        {
            var phone = JobKit.Launch();
            SignIn(phone, "anna.active", "ActiveFit2024");
            var screen = Onboard(phone, "SessionHomePage");
            screen = Menu(phone, "My Account", "MyAccountPage");
            // On Android, My Account offers no Apps and Devices entry.
            Assert.DoesNotContain("Apps and Devices", screen);
        }
    }
}
