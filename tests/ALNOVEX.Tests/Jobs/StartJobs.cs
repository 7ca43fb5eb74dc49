/*
 * Checks that a fresh launch shows the login page with Log In, Register and Can't log in?, and
 * that a known member's credentials reach the welcome page.
 */
using Xunit;

namespace ALNOVEX.Tests.Jobs
{
    public class StartJobs
    {
        [Fact]
        public void StartShowsSignInAndAMemberSignsIn()
        {
            var phone = JobKit.Launch();
            var screen = phone.Wait("== FitnessLoginPage");
            Assert.Contains("button Log In", screen);
            Assert.Contains("button Register", screen);
            Assert.Contains("Can't log in?", screen);

            phone.Execute("type 2 anna.active");
            phone.Execute("type 4 ActiveFit2024");
            phone.Tap("Log In");
            Assert.Contains("Welcome, Anna!", phone.Wait("== OnBoardWelcomePage"));
        }
    }
}
