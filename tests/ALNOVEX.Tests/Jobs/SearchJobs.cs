using System;
using System.Collections.Generic;
using System.Linq;
using ALNOVEX.LogoModule.Views;
using FFImageLoading.Svg.Forms;
using StandIn.Device;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;
using Xunit;

namespace ALNOVEX.Tests.Jobs
{
    /// <summary>Network search, dashboard, logos, review prompt, version check and offline page.</summary>
    public class SearchJobs
    {
        /// <summary>Signs in and goes through the first-time onboarding pages to the member's home.</summary>
        static string SignIn(Phone phone, string user, string password, int onboardingPages, string home)
        {
            // Entries 2 and 4 are where this helper expects the username and password fields on
            // the login screen.
            phone.Wait("== FitnessLoginPage");
            phone.Execute("type 2 " + user);
            phone.Execute("type 4 " + password);
            phone.Tap("Log In");
            phone.Wait("== OnBoardWelcomePage");
            // Each onboarding page is passed by tapping item 1; the count depends on the member, 3
            // here for sam.silver.
            for (var i = 0; i < onboardingPages; i++)
                phone.Execute("tap 1");
            return phone.Wait("== " + home);
        }

        static string OpenMenu(Phone phone, string item)
        {
            // Opens the side menu, then picks the item by its label.
            phone.Execute("menu");
            phone.Tap(item);
            return phone.Show();
        }

        /// <summary>
        /// Depth-first walk over logical children, yielding each child before its descendants.
        /// </summary>
        static IEnumerable<Element> Inside(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var inner in Inside(child))
                    yield return inner;
            }
        }

        /// <summary>The elements of the page in front, its title view included.</summary>
        static List<Element> FrontElements(Phone phone) => phone.Loop.Invoke(() =>
        {
            // The last page of the visible chain is the one in front.
            var page = Screen.VisibleChain(Application.Current).Last();
            var title = NavigationPage.GetTitleView(page);
            // The title view is reached through NavigationPage.GetTitleView, not through the
            // page's logical children, so it and its children are added separately.
            return Inside(page).Concat(title == null ? Enumerable.Empty<Element>() : new[] { title }.Concat(Inside(title))).ToList();
        });

        static ImageSource LogoSource<T>(Phone phone) where T : View
        {
            phone.Show();
            // Takes the first view of type T on the front page and throws if there is none.
            var view = FrontElements(phone).OfType<T>().First();
            // Source is read by reflection from the view's binding context on the UI loop, so any
            // binding context with a Source property works here.
            return phone.Loop.Invoke(() => (ImageSource)view.BindingContext.GetType().GetProperty("Source").GetValue(view.BindingContext));
        }

        /// <summary>
        /// Gives null for a source that is not SVG; otherwise the inner source's text, such as
        /// "Uri: ..." or "File: ...".
        /// </summary>
        static string Describe(ImageSource source) => (source as SvgImageSource)?.ImageSource?.ToString();

        [Fact]
        public void NetworkSearchPageOpensTheSearchWithTheTokenScriptAndKeepsOnlySearchLinks()
        {
            var phone = JobKit.Launch();
            SignIn(phone, "sam.silver", "SilverFit2024", 3, "DashboardPage");
            OpenMenu(phone, "Find a Fitness Center");
            var screen = phone.Wait("web: https://search.provider-portal.example/V1/NetworkSearch?");
            Assert.Contains("== NetworkSearchPage \"Search\"", screen);
            var web = FrontElements(phone).OfType<FormsWebView>().Single();
            // Takes the last script injected into the web view; the job expects it to call onStart
            // with an apiToken and to hold 006100.
            var script = phone.Loop.Invoke(() => web.StandInInjectedScripts.LastOrDefault());
            Assert.StartsWith("onStart({", script);
            Assert.Contains("\"apiToken\":\"", script);
            Assert.Contains("006100", script);

            // A link inside the search site stays in the web view and becomes its address.
            Assert.Contains("web: https://search.provider-portal.example/V1/NetworkSearch/Details?id=1", phone.Execute("link https://search.provider-portal.example/V1/NetworkSearch/Details?id=1"));
            // A link outside the search is handed to the phone, which logs it as opened, while the
            // web view stays on the details page.
            screen = phone.Execute("link https://www.clinic.example/carlsbad");
            Assert.Contains("opened https://www.clinic.example/carlsbad", string.Join("\n", phone.Log));
            Assert.Contains("web: https://search.provider-portal.example/V1/NetworkSearch/Details?id=1", screen);
        }

        [Fact]
        public void DashboardSearchesAPlaceAndOpensFeaturedWorkouts()
        {
            var phone = JobKit.Launch();
            SignIn(phone, "sam.silver", "SilverFit2024", 3, "DashboardPage");
            // A place the gazetteer does not know: no suggestion, and the search stays on the dashboard.
            phone.Type("City, Zip code", "Nowhereville");
            // Submits entry 1 with the typed text.
            phone.Execute("enter 1");
            Assert.Contains("== DashboardPage", phone.Show());

            phone.Type("City, Zip code", "Carls");
            // Typing part of a name waits for the matching suggestion link to appear.
            phone.Wait("link Carlsbad, CA, USA");
            phone.Tap("link Carlsbad, CA, USA");
            var screen = phone.Wait("== NetworkSearchPage");
            // The query carries the suggestion's coordinates, its location type and its
            // URL-encoded name.
            Assert.Contains("web: https://search.provider-portal.example/V1/NetworkSearch?lat=33.1581&lng=-117.3506&locationType=locality&q=Carlsbad%2c+CA%2c+USA", screen);
            // Fetches the search URL directly, taking the text after "web: " up to the end of its
            // line, to check what the server returns for it.
            var facilities = new System.Net.Http.HttpClient().GetStringAsync(screen.Split("web: ")[1].Split('\n')[0].Trim()).GetAwaiter().GetResult();
            Assert.Contains("Carlsbad Village Fitness Club", facilities);

            OpenMenu(phone, "Home");
            phone.Wait("== DashboardPage");
            phone.Tap("View All");
            // The job expects View All to open the workouts web page at this exact address.
            Assert.Contains("web: https://webview.api.example/resourcelibrary/ashconnect_2/workouts\n", phone.Wait("== DigitalWorkoutsLandingPage"));
            OpenMenu(phone, "Home");
            phone.Wait("== DashboardPage");
            OpenMenu(phone, "Find a Fitness Center");
            phone.Wait("== NetworkSearchPage");
            OpenMenu(phone, "Home");
            phone.Wait("== DashboardPage");
            // A featured workout opens its resource page, and back returns to the dashboard.
            phone.Tap("10-Minute Morning Stretch");
            Assert.Contains("rl-101", phone.Wait("== ResourcePage"));
            phone.Execute("back");
            phone.Wait("== DashboardPage");
        }

        [Fact]
        public void LogosComeFromTheCustomizationServerAndTheBenefitAndAreCached()
        {
            var phone = JobKit.Launch();
            phone.Wait("== FitnessLoginPage");
            phone.Execute("type 2 anna.active");
            phone.Execute("type 4 ActiveFit2024");
            phone.Tap("Log In");
            phone.Wait("== OnBoardWelcomePage");
            // Lets pending UI work finish before the logo sources are read.
            phone.Loop.WaitIdle(500);
            var client = LogoSource<ClientLogoView>(phone);
            Assert.Equal("Uri: https://customization.api.example/logos/coastal-white.svg", Describe(client));
            // The product logo is a bundled file, and the job expects a different file on each
            // page.
            Assert.Equal("File: aflogoonboarding.svg", Describe(LogoSource<ProductLogoView>(phone)));
            for (var i = 0; i < 5; i++)
                phone.Execute("tap 1");
            phone.Wait("== SessionHomePage");
            OpenMenu(phone, "My Account");
            phone.Wait("== MyAccountPage");
            phone.Tap("Information");
            phone.Wait("== InformationPage");
            phone.Loop.WaitIdle(500);
            client = LogoSource<ClientLogoView>(phone);
            // On the information page only the prefix of the client logo URI is checked.
            Assert.StartsWith("Uri: https://customization.api.example/logos/coastal-", Describe(client));
            Assert.Equal("File: aflogomyinformation.svg", Describe(LogoSource<ProductLogoView>(phone)));
            // Opened again, the page shows the cached logo without asking the server.
            OpenMenu(phone, "Find a Fitness Center");
            phone.Wait("== NetworkSearchPage");
            OpenMenu(phone, "My Account");
            phone.Wait("== MyAccountPage");
            phone.Tap("Information");
            phone.Wait("== InformationPage");
            // Assert.Same checks reference identity, so a newly built source would fail.
            Assert.Same(client, LogoSource<ClientLogoView>(phone));
        }

        [Fact]
        public void ReviewPromptAfterSignInToHomeSendsTheRatingAndFeedback()
        {
            var phone = JobKit.Launch();
            SignIn(phone, "sam.silver", "SilverFit2024", 3, "DashboardPage");
            // Onboarding led to the dashboard: no prompt then. A later sign-in to home shows it.
            Assert.DoesNotContain("Enjoying", phone.Show());
            // Launching without clearing data starts the app again with its stored data kept.
            phone = JobKit.Launch(false);
            var screen = phone.Wait("Enjoying ALNOVEXConnect?");
            Assert.Contains("button Rate the app", screen);
            phone.Tap("Rate the app");
            phone.Wait("market://details?id=com.alnovex.shell");
            Assert.Contains("== DashboardPage", phone.Show());
            // The store is locked while it is read because the in-process server may change it
            // from other threads.
            lock (JobKit.Server.Store)
                Assert.Contains(JobKit.Server.Store.Reviews, r => r["MemberId"]?.ToString() == "100102" && r["UserSelection"]?.ToString() == "1");

            // The feedback page: an empty feedback shows the code's message, a written one is sent.
            lock (JobKit.Server.Store)
                JobKit.Server.Store.Reviews.Clear();
            phone = JobKit.Launch(false);
            phone.Wait("Enjoying ALNOVEXConnect?");
            phone.Tap("Send feedback");
            phone.Wait("== UserFeedbackPage");
            phone.Tap("Save");
            screen = phone.Wait("Please enter at least one character");
            Assert.Contains("Please select a topic", screen);
            // Finds the picker's line and takes the number between its brackets, then picks option
            // 0.
            var picker = screen.Split('\n').First(l => l.Contains("] picker"));
            phone.Execute("pick " + picker.Substring(1, picker.IndexOf(']') - 1) + " 0");
            phone.Type("editor", "Please add more yoga classes.");
            phone.Tap("Save");
            Assert.Contains("Thank You!", phone.Wait("Thank You!"));
            lock (JobKit.Server.Store)
                Assert.Contains(JobKit.Server.Store.Reviews, r => r["UserFeedback"]?.ToString() == "Please add more yoga classes.");
        }

        [Fact]
        public void VersionCheckOnStartAndResume()
        {
            // The finally block clears the latest version so later jobs see no update.
            try
            {
                // Store version 2.0.0 is set before launch, and the job expects the update alert
                // right away.
                Plugin.LatestVersion.StandInDevice.LatestVersion = "2.0.0";
                var phone = JobKit.Launch();
                var screen = phone.Wait("== ALERT \"Update Available\"");
                Assert.Contains("There is a new version of ALNOVEXConnect available.", screen);
                phone.Tap("Update");
                phone.Wait("market://details?id=com.alnovex.shell");

                // A newer minor version: App's PROMPT_OPTIONAL_UPDATE is false, so nothing shows.
                phone.Execute("store 1.1.0");
                // Putting the app to sleep and resuming it runs the version check again.
                phone.Execute("sleep");
                Assert.DoesNotContain("== ALERT", phone.Execute("resume"));
                // With the setting on, the optional alert shows; "Later" leaves the store closed.
                phone.Loop.Invoke(() => Xamarin.Forms.Application.Current.Properties["PROMPT_OPTIONAL_UPDATE"] = true);
                phone.Execute("sleep");
                phone.Execute("resume");
                screen = phone.Wait("== ALERT \"Update Available\"");
                Assert.Contains("Please update to continue.", screen);
                // Later dismisses the optional alert.
                phone.Tap("Later");

                // The same version: nothing.
                phone.Execute("store 1.0.0");
                phone.Execute("sleep");
                // With the store on the same version as the app, resuming shows no alert.
                Assert.DoesNotContain("== ALERT", phone.Execute("resume"));
            }
            finally
            {
                Plugin.LatestVersion.StandInDevice.LatestVersion = null;
            }
        }

        [Fact]
        public void OfflineShowsNoInternetPageAndOnlineReturns()
        {
            var phone = JobKit.Launch();
            SignIn(phone, "sam.silver", "SilverFit2024", 3, "DashboardPage");
            // The time scale and the offline state are reset in finally, so a failure here does
            // not leave later jobs offline or with a changed time scale.
            try
            {
                PlatformServices.TimeScale = 10;
                phone.Execute("offline");
                // While offline, asking for the workouts page is expected to lead to the
                // no-internet page instead.
                phone.Tap("View All");
                Assert.Contains("No Internet Connection", phone.Wait("== NoInternetConnectionPage"));
                phone.Execute("online");
                // Going back online is expected to bring up the page that was asked for.
                Assert.Contains("== DigitalWorkoutsLandingPage", phone.Wait("== DigitalWorkoutsLandingPage"));
            }
            finally
            {
                PlatformServices.TimeScale = 1;
                phone.Execute("online");
            }
        }
    }
}
