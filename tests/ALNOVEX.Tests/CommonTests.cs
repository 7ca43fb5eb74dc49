/*
 * Tests APIRequestService against a LocalServer that records every request it receives. Its lambda
 * turns each request into a status code and a body, so a test can check both the result and the
 * Authorization headers that were sent. The HTTP tests cover the single retry after a 401, the
 * exception thrown for failing statuses, and when a Bearer header is added. The rest check two
 * validators, AccountInfo's token expiry and equality, and how UserActionRequirement chooses among
 * the requirements registered on a UserActionRequirementService.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.CustomExceptions;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Implementations;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Validation.Validators;
using Xunit;

namespace ALNOVEX.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// Target type for the JSON replies; the first test expects the lowercase "name" key in the
        /// server body to fill Name.
        /// </summary>
        class Reply
        {
            public string Name { get; set; }
        }

        [Fact]
        public async Task Unauthorized_RetriesOnceWithTheRefreshedToken()
        {
            // The server answers 200 only to the header "Bearer fresh" and 401 to anything else,
            // so the first call with "old" must fail and only a retry with the handler's token can
            // succeed.
            using (var server = new LocalServer(r => r.Authorization == "Bearer fresh" ? (200, "{\"name\":\"ok\"}") : (401, "")))
            using (var api = new APIRequestService())
            {
                var refreshed = 0;
                var result = await api.GetAsyncDelegate<Reply>(server.BaseUrl + "/x", "old", authorizationHandler: () => { refreshed++; return Task.FromResult("fresh"); });

                Assert.Equal("ok", result.Name);
                Assert.Equal(1, refreshed);
                // Two requests in this order show that the old token went out first and that the
                // refreshed one replaced it on a single retry.
                Assert.Equal(new[] { "Bearer old", "Bearer fresh" }, server.Requests.ConvertAll(r => r.Authorization));
            }
        }

        [Fact]
        public async Task Unauthorized_WithoutHandler_Rethrows()
        {
            using (var server = new LocalServer(r => (401, "")))
            using (var api = new APIRequestService())
            {
                // With no authorization handler the 401 surfaces as HttpRequestExceptionEx
                // carrying the status, and Assert.Single below shows that no second request was
                // made.
                var error = await Assert.ThrowsAsync<HttpRequestExceptionEx>(() => api.GetAsyncDelegate<Reply>(server.BaseUrl + "/x", "old"));

                Assert.Equal(HttpStatusCode.Unauthorized, error.HttpStatusCode);
                Assert.Single(server.Requests);
            }
        }

        [Fact]
        public async Task ErrorStatus_ThrowsWithStatusAndParsedResponseStatus()
        {
            // The 400 body nests ErrorCode and Message under ResponseStatus; the test expects both
            // to be read into the exception along with the status.
            using (var server = new LocalServer(r => (400, "{\"ResponseStatus\":{\"ErrorCode\":\"LockedOutUser\",\"Message\":\"locked\"}}")))
            using (var api = new APIRequestService())
            {
                var error = await Assert.ThrowsAsync<HttpRequestExceptionEx>(() => api.PostAsync<Reply, Reply>(server.BaseUrl + "/x", new Reply()));

                Assert.Equal(HttpStatusCode.BadRequest, error.HttpStatusCode);
                Assert.Equal("LockedOutUser", error.ResponseStatus.ErrorCode);
                Assert.Equal("locked", error.ResponseStatus.Message);
            }
        }

        /// <summary>
        /// A null token must send no Authorization header, which the recorded header shows as null;
        /// "abc" must go out as "Bearer abc".
        /// </summary>
        [Theory]
        [InlineData("abc", "Bearer abc")]
        [InlineData(null, null)]
        public async Task BearerHeader_OnlyWhenATokenIsGiven(string token, string expected)
        {
            using (var server = new LocalServer(r => (200, "{}")))
            using (var api = new APIRequestService())
            {
                await api.GetAsync<Reply>(server.BaseUrl + "/x", token);

                Assert.Equal(expected, server.Requests[0].Authorization);
            }
        }

        [Fact]
        public void NoEmptyValidator_RejectsBlankText()
        {
            var validator = new NoEmptyValidator();

            Assert.True(validator.Validate("a").IsValid);
            // A single space counts as blank, so the check covers more than the empty string.
            Assert.False(validator.Validate(" ").IsValid);
        }

        [Fact]
        public void EmailValidator_AcceptsOnlyAddresses()
        {
            var validator = new EmailValidator();

            Assert.True(validator.Validate("member@example.com").IsValid);
            Assert.False(validator.Validate("member.example.com").IsValid);
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(-1, false)]
        [InlineData(null, false)]
        public void AccountInfo_TokenValidOnlyBeforeItsExpiry(int? hoursFromNow, bool valid)
        {
            // The expiry is stored as text from DateTime.ToString, so AccountInfo must parse it
            // back. Unparseable text must count as not valid, and so must an expiry one hour in
            // the past.
            var expiry = hoursFromNow.HasValue ? DateTime.UtcNow.AddHours(hoursFromNow.Value).ToString() : "not a date";
            var account = new AccountInfo("member", new Dictionary<string, string> { { "ias_access_token_expiration_", expiry } });

            Assert.Equal(valid, account.IsTokenValid);
        }

        [Fact]
        public void AccountInfo_EqualOnUsernameAndProvider()
        {
            // Both accounts share the username "member", so any difference in Equals comes from
            // Provider alone.
            AccountInfo Account(string provider) => new AccountInfo("member", new Dictionary<string, string>()) { Provider = provider };

            Assert.True(Account("ias").Equals(Account("ias")));
            Assert.False(Account("ias").Equals(Account("other")));
        }

        /// <summary>
        /// A requirement with a fixed answer whose page name ends in its priority, so the chosen
        /// page shows which requirement won.
        /// </summary>
        class Requirement : IUserActionRequirement
        {
            public Requirement(int priority, bool required)
            {
                Priority = priority;
                Result = new UserActionRequirementResult { IsRequired = required, ActionPageName = "Page" + priority };
            }

            public int Priority { get; }

            public UserActionRequirementResult Result { get; }

            public Task<UserActionRequirementResult> ExecuteAsync(IAccountContext accountContext, IDictionary<string, object> requirementParameters) => Task.FromResult(Result);
        }

        /// <summary>
        /// An AccountContext built with a null argument and given account properties, passed to the
        /// requirement checks as a signed-in member.
        /// </summary>
        static IAccountContext SignedIn()
        {
            var context = new AccountContext(null);
            context.RegisterAccountProperties("member", "First", "Last", "token");
            return context;
        }

        [Fact]
        public void Requirements_DuplicatePriorityThrows()
        {
            var service = new UserActionRequirementService();
            service.AddRequirement(new Requirement(1, true));

            // A second requirement with priority 1 throws even though its IsRequired differs, so
            // priorities must be unique within one service.
            Assert.Throws<ArgumentException>(() => service.AddRequirement(new Requirement(1, false)));
        }

        [Fact]
        public async Task Requirements_LowestPriorityValueThatIsRequiredWins()
        {
            // These are added out of order as 3, 0, 2. Priority 0 is skipped because it is not
            // required, and 2 beats 3 as the lowest required value, which gives "Page2".
            var service = new UserActionRequirementService();
            service.AddRequirement(new Requirement(3, true));
            service.AddRequirement(new Requirement(0, false));
            service.AddRequirement(new Requirement(2, true));

            var result = await new UserActionRequirement(service).ExecuteAsync(SignedIn(), null);

            Assert.True(result.IsRequired);
            Assert.Equal("Page2", result.ActionPageName);
        }

        [Fact]
        public async Task Requirements_NonePending_IsNotRequired()
        {
            var service = new UserActionRequirementService();
            service.AddRequirement(new Requirement(1, false));

            var result = await new UserActionRequirement(service).ExecuteAsync(SignedIn(), null);

            Assert.False(result.IsRequired);
        }
    }
}
