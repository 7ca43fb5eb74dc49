/*
 * Tests the customer-service module against a local HTTP server that each test instance starts for
 * itself. The areas covered are the user agreement requirement, the terms page reacting to
 * published agreement events, the accreditation URLs and the privacy statement page. Each instance
 * builds its own server, API request service, account context and event aggregator, so recorded
 * requests, event subscriptions and the reply status do not carry over between tests. The
 * constructor starts the test app with settings aimed at the server and registers an account whose
 * token later appears in request headers. Asynchronous page work is waited for by polling with
 * Until, not by awaiting a task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Models.Events;
using ALNOVEX.Mobile.Common.Services.Services.Implementations;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.CustomerService.Models;
using ALNOVEX.Mobile.CustomerService.Models.Configuration;
using ALNOVEX.Mobile.CustomerService.Services;
using ALNOVEX.Mobile.CustomerService.ViewModels;
using Prism.AppModel;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Xunit;

namespace ALNOVEX.Tests
{
    public class CustomerServiceTests : IDisposable
    {
        readonly LocalServer _server;
        readonly APIRequestService _api = new APIRequestService();
        readonly AccountContext _context = new AccountContext(null);
        readonly EventAggregator _events = new EventAggregator();
        readonly Fake<INavigationService> _navigation = Fake<INavigationService>.Create();
        readonly Fake<IPageDialogService> _dialogs = Fake<IPageDialogService>.Create();
        /// <summary>
        /// Status code for every request outside /privacy, read on each request, so a test that
        /// sets it to 500 before acting makes the agreement PUT fail.
        /// </summary>
        int _status = 200;

        public CustomerServiceTests()
        {
            // Any path starting with /privacy gets a fixed statement whose link goes through a
            // redirect page; every other path gets the current _status and an empty JSON object.
            _server = new LocalServer(r => r.Path.StartsWith("/privacy")
                ? (200, "{\"PrivacyStementText\":\"<p>See <a href=../RedirectPageGeneral.aspx?r=https://rights.example/a>rights</a></p>\"}")
                : (_status, "{}"));
            // The privacy URL ends in its query key, and the test expects the resource parameter 4
            // to be appended to it, giving the request path /privacy?TridionResourceId=4.
            TestPhone.StartApp(new Dictionary<string, object>
            {
                { "TERMS_CUSTOMER_SERVICE_URL", _server.BaseUrl + "/" },
                { "TERMS_TRIDION_RESOURCE_PARAMETER", 4 },
                { "TERMS_PAGE_ACCEPT_NAVIGATE_PATH", "/Home/SessionHomePage" },
                { "PRIVACYSTATEMENT_SOURCE_URL", _server.BaseUrl + "/privacy?TridionResourceId=" },
                { "PRIVACYSTATEMENT_TRIDION_RESOURCE_PARAMETER", 4 },
                { "HTML_CONTENT_REPLACE_KEY", "EmpoweredDecisionPrivacyHTMLContent" }
            });
            // The last argument is the token the PUT test expects to see as "Bearer token" in the
            // Authorization header.
            _context.RegisterAccountProperties("member", "First", "Last", "token");
        }

        public void Dispose()
        {
            _server.Dispose();
            _api.Dispose();
        }

        /// <summary>
        /// The fake resource provider returns each requested member name without its first four
        /// characters, so a getter named get_X yields X and alert checks compare resource names
        /// instead of texts.
        /// </summary>
        TermsPageViewModel Terms(bool holdsAgreement)
        {
            var texts = Fake<ITermAndConditionAppResource>.Create((name, args) => name.Substring(4));
            var terms = new TermsPageViewModel(new UserAgreementService(_api, new ApplicationStore()), _navigation.Object, Fake<ILoggerFacade>.Create().Object,
                _events, _dialogs.Object, new ApplicationStore(), _context, texts.Object);
            // Only with holdsAgreement does the page receive an agreement under the Eula key, with
            // id 7; the accept and decline paths depend on it.
            if (holdsAgreement)
                terms.OnNavigatedTo(new NavigationParameters { { "Eula", new UserAgreementDto { Id = 7, Content = "<p>terms</p>" } } });
            return terms;
        }

        /// <summary>
        /// Raises the agreement event the terms page listens to: accepted true stands for accept,
        /// false for decline.
        /// </summary>
        void Publish(bool accepted) => _events.GetEvent<UserAgreementEvent>().Publish(new UserAgreementEventArgs { Accepted = accepted });

        [Theory]
        [InlineData(null)]
        [InlineData(true)]
        [InlineData(false)]
        public async Task Requirement_OnlyAPendingAgreementOpensTerms(bool? agreed)
        {
            // null means the service has no agreement; otherwise Agreed takes the parameter. The
            // fake service returns this object for any call.
            var agreement = agreed.HasValue ? new UserAgreementDto { Id = 7, Agreed = agreed.Value } : null;
            var service = Fake<IUserAgreementService>.Create((name, args) => agreement);

            var result = await new UserAgreementRequirement(service.Object).ExecuteAsync(_context, null);

            // Only an agreement that exists and is not yet agreed is required: null and true give
            // false, false gives true.
            Assert.Equal(agreed == false, result.IsRequired);
            if (result.IsRequired)
            {
                Assert.Equal("TermsPage", result.ActionPageName);
                // The requirement passes on the same object it got from the service, not a copy.
                Assert.Same(agreement, result.ActionNavigationParameters["Eula"]);
            }
        }

        [Fact]
        public void TermsAccepted_PutsTheAgreementAndGoesOn()
        {
            var terms = Terms(true);

            Publish(true);

            // Acceptance finishes asynchronously, so the test waits for the first navigation
            // before it checks what the server recorded.
            Until(() => _navigation.Calls.Any());
            var put = _server.Requests.Single();
            Assert.Equal("PUT /user-agreement", put.Method + " " + put.Path);
            Assert.Equal("Bearer token", put.Authorization);
            Assert.Contains("\"UserAgreementId\":7", put.Body);
            Assert.Contains("\"Agreed\":true", put.Body);
            Assert.Equal(("NavigateAsync", "/Home/SessionHomePage"), (_navigation.Calls[0].Name, _navigation.Calls[0].Args[0]));
            // Keeps the page reachable until here, since event aggregator subscriptions may be
            // held weakly and the page could otherwise be collected before the event is handled.
            GC.KeepAlive(terms);
        }

        [Fact]
        public void TermsAcceptFails_ShowsTheAlertAndStays()
        {
            _status = 500;
            var terms = Terms(true);

            Publish(true);

            // Waits for the alert and for the accept command to be usable again, because the test
            // expects the command to come back after the failed PUT.
            Until(() => _dialogs.Calls.Any() && terms.AcceptCommand.CanExecute(null));
            Assert.Equal(new object[] { "Popup_No_Internet_Connection_Title", "Popup_No_Internet_Connection_Message", "Popup_No_Internet_Connection_Button" }, _dialogs.Calls[0].Args);
            Assert.Empty(_navigation.Calls);
            Assert.True(terms.AcceptCommand.CanExecute(null));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TermsDeclined_SignsOutOnlyWhileAnAgreementIsHeld(bool holdsAgreement)
        {
            var signOuts = 0;
            // The second argument keeps the counting lambda alive even though nothing else
            // references it.
            _events.GetEvent<SignOutEvent>().Subscribe(e => signOuts++, true);
            var terms = Terms(holdsAgreement);

            Publish(false);
            // Without an agreement, an accept is also published, so the test shows that neither
            // answer signs out or reaches the server.
            if (!holdsAgreement)
                Publish(true);

            Assert.Equal(holdsAgreement ? 1 : 0, signOuts);
            // Gives any stray asynchronous request time to arrive before asserting that none was
            // made.
            Thread.Sleep(200);
            Assert.Empty(_server.Requests);
            GC.KeepAlive(terms);
        }

        [Fact]
        public async Task Accreditation_UrlsCarryTheTridionCodeAndType()
        {
            // The fake only records calls, so the URLs can be checked without sending anything.
            var api = Fake<IAPIRequestService>.Create();
            var accreditation = new Accreditation(api.Object, new ApplicationStore(), Fake<ILoggerFacade>.Create().Object);

            await accreditation.GetMemberRightsAsync();
            await accreditation.GetEditorialPolicyAsync();

            // Expected base: the customer-service URL from the settings, the accreditation path,
            // and resource key 4; each call appends its accreditation type.
            var url = _server.BaseUrl + "/site-content/accreditation?TridionResourceUniqueKey=4&AccreditationType=";
            Assert.Equal(new object[] { url + "MemberRightsAndResponsibilities", url + "EditorialPolicy" }, api.Calls.Select(c => c.Args[0]));
        }

        [Fact]
        public void PrivacyStatement_FillsTheTemplateAndRewritesRedirectLinks()
        {
            // The head call returns a style block and any other call returns a template holding
            // the replace key, so the result shows where each piece is placed.
            var html = Fake<IHtmlService>.Create((name, args) => name == "ReplaceHtmlInsideHeadTags" ? "<style>s</style>" : "<main>EmpoweredDecisionPrivacyHTMLContent</main>");
            var privacy = new PrivacyStatementPageViewModel(_navigation.Object, null, _events, new ApplicationStore(), _api, html.Object);

            privacy.OnNavigatedTo(null);

            // Loading does not finish inside OnNavigatedTo, so the test polls until Source is set.
            Until(() => privacy.Source != null);
            Assert.Equal("/privacy?TridionResourceId=4", _server.Requests.Single().Path);
            // Expected page: the viewport meta tag and the head content inside head, and the
            // statement in place of the key, with the redirect link reduced to its r target.
            Assert.Equal("<html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\" /><style>s</style></head>"
                + "<body><main><p>See <a href=https://rights.example/a>rights</a></p></main></body></html>", privacy.Source);
        }

        /// <summary>
        /// Polls every 20 ms for up to 10 seconds and returns without error on timeout, so a
        /// timed-out wait fails at the next assertion instead.
        /// </summary>
        static void Until(Func<bool> condition)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (!condition() && DateTime.UtcNow < end)
                Thread.Sleep(20);
        }
    }
}
