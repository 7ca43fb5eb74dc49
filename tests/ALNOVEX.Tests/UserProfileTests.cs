/*
 * Checks how the contact-us data service picks its endpoint, token and site and fills in missing
 * fields, and how the account contact page picks a program site and phone number. Collaborators
 * are Fake<T> proxies, whose recorded Calls show what was requested. The constructor installs a
 * fresh Application that holds the three contact URLs the service reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.FitApp.UserProfile.Models;
using ALNOVEX.Mobile.FitApp.UserProfile.Services;
using ALNOVEX.Mobile.FitApp.UserProfile.Services.Interfaces;
using ALNOVEX.Mobile.FitApp.UserProfile.Templates;
using ALNOVEX.Mobile.FitApp.UserProfile.ViewModels;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using Prism.AppModel;
using Xunit;

namespace ALNOVEX.Tests
{
    public class UserProfileTests
    {
        public UserProfileTests()
        {
            TestPhone.StartApp(new Dictionary<string, object>
            {
                { "CLIENT_CUSTOMIZATION_CONTACT_US_AUTH_URL", "https://c.example/authenticate" },
                { "CLIENT_CUSTOMIZATION_CONTACT_US_URL", "https://c.example/BusinessInfo" },
                { "DEFAULT_CONTACT_US_URL", "https://c.example/DefaultBusinessInfo" }
            });
        }

        static ContactUsDetail Details(Fake<IRequestService> requests, bool loggedIn)
        {
            // The account context answers every call with "token", which the logged-in path passes
            // to Authenticate.
            var context = Fake<IAccountContext>.Create((name, args) => "token");
            return new ContactUsDataService(null, requests.Object, new ApplicationStore(), context.Object, Fake<IFileLoggerService>.Create().Object)
                .GetContactUsDetails("All", "SILVERANDFIT", loggedIn);
        }

        [Theory]
        [InlineData(true, "https://c.example/BusinessInfo", "bearer")]
        [InlineData(false, "https://c.example/DefaultBusinessInfo", "")]
        public void ContactUs_LoginStatePicksTheEndpoint(bool loggedIn, string url, string token)
        {
            // Authenticate returns "bearer", and every other request returns a detail with phone
            // "p", so the test can see which token the final request used.
            var requests = Fake<IRequestService>.Create((name, args) => name == "Authenticate" ? "bearer" : (object)new ContactUsDetail { BusinessInfo = new BusinessInfo { Phone = "p" } });

            Assert.Equal("p", Details(requests, loggedIn).BusinessInfo.Phone);

            // The last request is the detail fetch. Logged in, it goes to the authenticated URL
            // with the bearer token. Logged out, it goes to the default URL with an empty token
            // and no Authenticate call is made.
            var get = requests.Calls.Last();
            Assert.Equal(new object[] { url, token }, get.Args.Take(2));
            Assert.Equal("SILVERANDFIT", ((IDictionary<string, string>)get.Args[2])["Site"]);
            Assert.Equal(loggedIn, requests.Calls.Any(c => c.Name == "Authenticate" && (string)c.Args[0] == "https://c.example/authenticate" && (string)c.Args[1] == "token"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ContactUs_NoBusinessInfoOrAFailure_GivesEmptyStrings(bool throws)
        {
            // A detail without BusinessInfo and an exception from the request both give the same
            // result: every field read below is an empty string, not null.
            var requests = Fake<IRequestService>.Create((name, args) => throws ? throw new InvalidOperationException("down") : new ContactUsDetail());

            var info = Details(requests, false).BusinessInfo;

            Assert.Equal(new[] { "", "", "", "", "" }, new[] { info.Phone, info.Email, info.Address.ProductName, info.Address.Address1, info.BusinessHrs.Day });
        }

        static (ProgramInfo Info, string Site) Program(string benefit, object hasIncentives, string phone = "")
        {
            // This StartApp replaces the constructor's Application, so only HAS_INCENTIVES is set,
            // and a null argument leaves that key holding null.
            TestPhone.StartApp(new Dictionary<string, object> { { "HAS_INCENTIVES", hasIncentives } });
            var details = new ContactUsDetail { BusinessInfo = new BusinessInfo { Phone = phone, Address = new Address(), BusinessHrs = new BusinessHours() } };
            var service = Fake<IContactUsDataService>.Create((name, args) => details);
            var page = new MyAccountContactUsPageViewModel(null, null, null, null, Fake<IAnalyticsService>.Create().Object, new ApplicationStore(), null, null, service.Object);

            var info = page.GetProgramContactInfo(benefit);
            // Single proves the page asks the service exactly once; the second argument is the
            // site it chose.
            return (info, (string)service.Calls.Single().Args[1]);
        }

        /// <summary>
        /// HasActiveAndFit switches to the rewards site only when HAS_INCENTIVES is true (null
        /// counts as false), while Silver and Fit keeps its own site even with incentives.
        /// </summary>
        [Theory]
        [InlineData("HasActiveAndFit", true, "EXERCISEREWARDS")]
        [InlineData("HasActiveAndFit", null, "ACTIVEANDFIT")]
        [InlineData("HasSilverAndFit", true, "SILVERANDFIT")]
        [InlineData("HasHealthyRoads", false, "HEALTHYROADS")]
        public void ContactInfo_BenefitAndIncentivesPickTheSite(string benefit, bool? hasIncentives, string site)
        {
            Assert.Equal(site, Program(benefit, hasIncentives).Site);
        }

        [Fact]
        public void ContactInfo_PhoneIsCutTo14CharactersWithoutHyphens()
        {
            // The first 14 characters are "1-800-555-0100", and dropping the hyphens gives the
            // 11-digit "18005550100"; the label keeps the whole text.
            var info = Program("HasSilverAndFit", false, "1-800-555-0100 (TTY 711)").Info;

            Assert.Equal("18005550100", info.PhoneNumber);
            Assert.Equal("1-800-555-0100 (TTY 711)", info.PhoneNumberLabel);
        }
    }
}
