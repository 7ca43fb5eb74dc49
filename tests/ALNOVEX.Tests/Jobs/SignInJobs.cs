/*
 * Tests sign-in, registration, password rules and account pages by driving a freshly launched
 * Phone, then checks the member records in the Server's store for what the app saved there. The
 * small helpers type credentials, walk onboarding and dismiss alerts, each waiting for its screen
 * first, so they can be chained after any navigation. Tests that change a member object from the
 * store restore its fields in a finally block. The member objects are shared with the Server, so
 * any test left failing halfway would otherwise leave locked accounts, new passwords or
 * registrations behind for the tests that follow.
 */
using System;
using System.Linq;
using Xunit;

namespace ALNOVEX.Tests.Jobs
{
    /// <summary>Sign-in, registration and account security, run from the program's start.</summary>
    public class SignInJobs
    {
        /// <summary>
        /// Waits for the login page first, so it can be called straight after a launch or after an
        /// alert has been dismissed. Element 2 gets the username and element 4 the password, and
        /// the screen after Log In is returned.
        /// </summary>
        static string SignIn(StandIn.Device.Phone phone, string username, string password)
        {
            phone.Wait("== FitnessLoginPage");
            phone.Execute("type 2 " + username);
            phone.Execute("type 4 " + password);
            return phone.Tap("Log In");
        }

        /// <summary>
        /// Five taps on element 1 walk past the welcome pages. home names the page that member's
        /// sign-in should land on, such as SessionHomePage or DashboardPage.
        /// </summary>
        static string FinishOnboarding(StandIn.Device.Phone phone, string home)
        {
            phone.Wait("== OnBoardWelcomePage");
            for (var i = 0; i < 5; i++)
                phone.Execute("tap 1");
            return phone.Wait("== " + home);
        }

        /// <summary>
        /// Waits for the text and then taps element 1 to dismiss the alert.
        /// </summary>
        static void Alert(StandIn.Device.Phone phone, string text)
        {
            phone.Wait(text);
            phone.Execute("tap 1");
        }

        [Fact]
        public void StoredAccountSignsInAgainByItself()
        {
            var phone = JobKit.Launch();
            var screen = phone.Wait("== FitnessLoginPage");
            Assert.Contains("User Agreement", screen);
            Assert.Contains("Privacy Statement", screen);
            SignIn(phone, "anna.active", "ActiveFit2024");
            FinishOnboarding(phone, "SessionHomePage");

            // The Server is restarted and the app relaunched with its data kept; the stored
            // account must then reach home without the login page.
            JobKit.RestartServer();
            phone = JobKit.Launch(false);
            // After a sign-in the app may ask for a review first (014).
            var end = DateTime.UtcNow.AddSeconds(30);
            // Polls for up to 30 s, declining the review prompt whenever it appears. The Wait
            // afterwards still fails if home never came.
            while (!phone.Show().Contains("== SessionHomePage") && DateTime.UtcNow < end)
                if (phone.Show().Contains("Not now"))
                    phone.Tap("Not now");
                else
                    System.Threading.Thread.Sleep(100);
            Assert.Contains("(menu available)", phone.Wait("== SessionHomePage"));
        }

        [Fact]
        public void SignInShowsTheCodesErrorsThenLandsByBenefit()
        {
            // This is the store's own member object, so the assertions and resets below read and
            // write the Server's data directly.
            var sam = JobKit.Server.Store.FindByUsername("sam.silver");
            var phone = JobKit.Launch();
            try
            {
                phone.Wait("== FitnessLoginPage");
                phone.Tap("Log In");
                Alert(phone, "Member ID and password are required.");

                // Offline, the correct credentials give the connection message; the phone goes
                // back online before the wrong passwords are tried.
                phone.Execute("offline");
                SignIn(phone, "sam.silver", "SilverFit2024");
                Alert(phone, "Please check your internet connection and try again.");
                phone.Execute("online");

                SignIn(phone, "sam.silver", "Wrong");
                Alert(phone, "Invalid username or password. Please try again");
                // One failure has already happened, and the loop adds MaxFailedLogins - 2 more.
                // With a limit of 5, for example, i runs 1 to 3, giving four failures in total,
                // and the wrong password after the loop is the fifth and locks the account.
                for (var i = 1; i < ALNOVEX.Stubs.Server.Store.MaxFailedLogins - 1; i++)
                {
                    SignIn(phone, "sam.silver", "Wrong" + i);
                    // Any alert is dismissed here; only the final lock message is checked.
                    Alert(phone, "== ALERT");
                }
                SignIn(phone, "sam.silver", "Wrong");
                phone.Wait("your account has been locked.");
                phone.Tap("Contact Us");
                Assert.Contains("toolbar: Contact Us", phone.Wait("== ProgramSelectPage"));
                phone.Execute("back");
                // The correct password is refused as well while the account is locked.
                SignIn(phone, "sam.silver", "SilverFit2024");
                phone.Wait("your account has been locked.");
                phone.Tap("Cancel");
                Assert.True(sam.Locked);

                // Unlocking on the Server directly, with the failure count reset, lets the same
                // member sign in and land on the dashboard.
                sam.Locked = false;
                sam.FailedLogins = 0;
                SignIn(phone, "sam.silver", "SilverFit2024");
                Assert.Contains("(menu available)", FinishOnboarding(phone, "DashboardPage"));
            }
            finally
            {
                // The finally block repeats the unlock and the online command, so a failure
                // partway does not leave the account locked or the phone offline.
                phone.Execute("online");
                sam.Locked = false;
                sam.FailedLogins = 0;
            }
        }

        [Fact]
        public void ReturnKeyInThePasswordBoxSignsIn()
        {
            var phone = JobKit.Launch();
            phone.Wait("== FitnessLoginPage");
            phone.Execute("type 2 anna.active");
            // Return in an empty password box gives the same required-fields alert as the Log In
            // button; once the box is filled, Return signs in.
            phone.Execute("enter 4");
            Alert(phone, "Member ID and password are required.");
            phone.Execute("type 4 ActiveFit2024");
            phone.Execute("enter 4");
            Assert.Contains("Welcome, Anna!", phone.Wait("== OnBoardWelcomePage"));
        }

        [Fact]
        public void RegistrationMakesAMemberWhoCanSignIn()
        {
            // The record is found by eligibility id because it has no username until registration.
            // The finally block clears everything registration sets, so the same record can be
            // registered again.
            var rita = JobKit.Server.Store.Members.Find(m => m.EligibilityId == "E200001");
            try
            {
                var phone = JobKit.Launch();
                phone.Wait("== FitnessLoginPage");
                phone.Tap("Register");
                phone.Wait("== RegistrationPageOne");
                phone.Tap("Next");
                phone.Wait("First name cannot be blank.");
                phone.Execute("type 1 Rita");
                phone.Execute("type 2 Reyes");
                phone.Execute("type 3 1958-04-12");
                phone.Tap("Next");
                // Valid names and a birth date still stop at the terms alert until element 4 is
                // tapped.
                Alert(phone, "Please accept the terms and conditions to continue.");
                phone.Execute("tap 4");
                phone.Tap("Next");
                phone.Wait("== Registration_Email");
                phone.Execute("type 3 rita.reyes@mail.example");
                System.Threading.Thread.Sleep(1500); // the fields check what was typed after a second
                phone.Tap("Next");
                phone.Wait("== Registration_UserName");
                // A mismatched confirmation is tried first and then a taken username, so both
                // checks are seen before a valid username is typed.
                phone.Execute("type 1 anna.active");
                phone.Execute("type 2 RitaFit2024");
                phone.Execute("type 3 RitaFit2025");
                phone.Tap("Next");
                phone.Wait("Passwords do not match.");
                phone.Execute("type 3 RitaFit2024");
                phone.Tap("Next");
                phone.Wait("Username is already taken.");
                phone.Execute("type 1 rita.reyes");
                phone.Tap("Next");
                phone.Wait("In what city were you born?");
                phone.Execute("pick 3 2");
                phone.Execute("type 5 Fresno");
                System.Threading.Thread.Sleep(1500);
                phone.Tap("Register");
                phone.Wait("== FitnessLoginPage");
                // Once the app returns to login, the Server's record is marked registered under
                // the new username.
                Assert.True(rita.Registered);
                Assert.Equal("rita.reyes", rita.Username);

                SignIn(phone, "rita.reyes", "RitaFit2024");
                // The new member must accept the terms before onboarding starts.
                phone.Wait("toolbar Accept");
                phone.Tap("toolbar Accept");
                Assert.Contains("Welcome, Rita!", phone.Wait("== OnBoardWelcomePage"));
            }
            finally
            {
                rita.Registered = rita.AgreementAccepted = false;
                rita.Username = rita.Password = null;
            }
        }

        [Fact]
        public void CantLogInOpensThePortalsAndCloseReturns()
        {
            var phone = JobKit.Launch();
            phone.Wait("== FitnessLoginPage");
            phone.Tap("Can't log in?");
            phone.Wait("== ForgotCredentialsPage");
            // Each portal entry reports the address it opened, and Close goes back to login.
            phone.Tap("www.program-one.example");
            phone.Wait("opened https://www.portal-one.example/login");
            phone.Tap("www.program-three.example");
            phone.Wait("opened https://www.portal-three.example/identity/login");
            phone.Tap("Close");
            Assert.Contains("button Log In", phone.Wait("== FitnessLoginPage"));

            // Registration opened from here is the root of a new navigation page: back closes the app.
            phone.Tap("Can't log in?");
            phone.Tap("Create an account");
            phone.Wait("== RegistrationPageOne");
            // Only log lines written after back are searched, so an earlier close of the activity
            // cannot satisfy the assertion.
            var printed = phone.Log.Count;
            phone.Execute("back");
            Assert.Contains("closed: MainActivity", phone.Log.Skip(printed));
        }

        [Fact]
        public void EnforcedPasswordAndSecurityQuestionAreSavedOnTheServer()
        {
            var eric = JobKit.Server.Store.FindByUsername("eric.enforce");
            try
            {
                var phone = JobKit.Launch();
                SignIn(phone, "eric.enforce", "Welcome2024");
                phone.Wait("== EnforcePasswordPage");
                // A wrong current password and mismatched new passwords are entered first. The
                // mismatch shows while typing, but the wrong current password is reported only
                // after Update Password is tapped.
                phone.Execute("type 1 Wrong2024");
                phone.Execute("type 2 NewPass2025");
                phone.Execute("type 3 NewPass2026");
                phone.Wait("Passwords do not match.");
                phone.Execute("type 3 NewPass2025");
                System.Threading.Thread.Sleep(1500); // the fields check what was typed after a second
                phone.Tap("Update Password");
                phone.Wait("Please, provide correct password");
                phone.Execute("type 1 Welcome2024");
                System.Threading.Thread.Sleep(1500);
                phone.Tap("Update Password");
                phone.Wait("In what city were you born?");
                // The new password is already on the Server by the time the security-question step
                // appears.
                Assert.Equal("NewPass2025", eric.Password);
                phone.Execute("pick 1 2");
                phone.Execute("type 3 Fresno");
                phone.Tap("Update Security Question");
                Assert.Contains("Welcome, Eric!", phone.Wait("== OnBoardWelcomePage"));
                Assert.Equal("In what city were you born?", eric.SecurityQuestion);
                // Both enforcement flags are cleared on the Server once both steps are done.
                Assert.False(eric.EnforcePassword || eric.EnforceSecurityQuestion);
            }
            finally
            {
                // The finally block restores the original password, sets both enforcement flags
                // and clears the question, so the next sign-in as this member meets the same
                // forced steps.
                eric.Password = "Welcome2024";
                eric.EnforcePassword = eric.EnforceSecurityQuestion = true;
                eric.SecurityQuestion = eric.SecurityAnswer = null;
                eric.SecurityQuestionId = 0;
            }
        }

        [Fact]
        public void TermsDeclineSignsOutAcceptGoesOnAndPrivacyOpens()
        {
            var olivia = JobKit.Server.Store.FindByUsername("olivia.ondemand");
            try
            {
                var phone = JobKit.Launch();
                phone.Wait("== FitnessLoginPage");
                // The privacy page opens from the login page, and back returns there.
                phone.Tap("Privacy Statement");
                phone.Wait("== PrivacyStatementPage");
                phone.Execute("back");
                SignIn(phone, "olivia.ondemand", "OnDemand2024");
                phone.Wait("toolbar Decline");
                phone.Tap("toolbar Decline");
                phone.Wait("== FitnessLoginPage");
                // Decline returns to login and leaves the agreement unaccepted, so the next
                // sign-in shows the terms again.
                Assert.False(olivia.AgreementAccepted);

                SignIn(phone, "olivia.ondemand", "OnDemand2024");
                phone.Wait("toolbar Accept");
                phone.Tap("toolbar Accept");
                phone.Wait("== OnBoardWelcomePage");
                Assert.True(olivia.AgreementAccepted);
            }
            finally
            {
                olivia.AgreementAccepted = false;
            }
        }

        [Fact]
        public void SideMenuOpensEachPageAndLogOutReturnsToSignIn()
        {
            var phone = JobKit.Launch();
            SignIn(phone, "anna.active", "ActiveFit2024");
            FinishOnboarding(phone, "SessionHomePage");
            phone.Execute("menu");
            var menu = phone.Wait("Privacy Policy");
            foreach (var entry in new[] { "Home", "Find a Fitness Center", "Workout History", "Rewards", "Newsletter", "My Account" })
                Assert.Contains("tap " + entry, menu);
            // This member's menu offers no Digital Workouts entry.
            Assert.DoesNotContain("Digital Workouts", menu);
            foreach (var (entry, page) in new[] { ("Workout History", "SessionHistoryPage"), ("Newsletter", "NewsletterPage"), ("Find a Fitness Center", "NetworkSearchPage"), ("My Account", "MyAccountPage") })
            {
                // The menu is reopened only when its Privacy Policy entry isn't showing, since a
                // page opened from it may have closed it.
                if (!phone.Show().Contains("Privacy Policy"))
                    phone.Execute("menu");
                phone.Tap("tap " + entry);
                phone.Wait("== " + page);
            }
            phone.Tap("toolbar Log Out");
            phone.Wait("== ALERT");
            // Element 2 of the log-out alert keeps the member on My Account; element 1 confirms
            // and returns to login.
            phone.Execute("tap 2");
            phone.Wait("== MyAccountPage");
            phone.Tap("toolbar Log Out");
            phone.Wait("== ALERT");
            phone.Execute("tap 1");
            Assert.Contains("button Log In", phone.Wait("== FitnessLoginPage"));
        }

        [Fact]
        public void AccountSecurityPagesSaveOnTheServer()
        {
            var sam = JobKit.Server.Store.FindByUsername("sam.silver");
            // The email is saved so the finally block can put it back along with the password and
            // verification state.
            var email = sam.Email;
            try
            {
                var phone = JobKit.Launch();
                SignIn(phone, "sam.silver", "SilverFit2024");
                FinishOnboarding(phone, "DashboardPage");
                // Nothing in the app opens these pages yet: open them with the app's own navigation service.
                phone.Open("ChangePasswordPage");
                phone.Execute("type 3 SilverFit2024");
                phone.Execute("type 4 SilverFit2025");
                phone.Execute("type 5 SilverFit2025");
                System.Threading.Thread.Sleep(1500); // the fields check what was typed after a second
                phone.Tap("Update Password");
                // The Server is polled for up to 5 s, 50 × 100 ms, because the tap returns before
                // the change is saved.
                for (var i = 0; i < 50 && sam.Password != "SilverFit2025"; i++)
                    System.Threading.Thread.Sleep(100);
                Assert.Equal("SilverFit2025", sam.Password);

                Assert.Contains("sam.silva@mail.example", phone.Open("ChangeEmailPage"));
                phone.Execute("type 3 sam.silva@newmail.example");
                phone.Execute("type 4 SilverFit2025");
                System.Threading.Thread.Sleep(1500);
                phone.Tap("Update Email Address");
                phone.Wait("Current Email:\nsam.silva@newmail.example");
                Assert.Equal("sam.silva@newmail.example", sam.Email);
                // Changing the email clears the verified flag.
                Assert.False(sam.EmailVerified);

                // The pending code is cleared first so that its presence afterwards proves Resend
                // Email created a new one.
                sam.PendingEmailCode = null;
                Assert.Contains("sent to sam.silva@newmail.example", phone.Open("EmailVerificationPage"));
                phone.Tap("Resend Email");
                phone.Wait("== EmailVerificationResendPage");
                Assert.NotNull(sam.PendingEmailCode);
                phone.Tap("Close");
                phone.Wait("== EmailVerificationPage");
            }
            finally
            {
                sam.Password = "SilverFit2024";
                sam.Email = email;
                sam.EmailVerified = true;
                sam.PendingEmailCode = null;
            }
        }
    }
}
