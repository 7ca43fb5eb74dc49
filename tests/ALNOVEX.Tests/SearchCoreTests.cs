/*
 * Tests the network search HTTP layer: how a request object becomes a query string, and what the
 * API client does with an error status from a local HTTP server.
 */
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Services.Implementations;
using ALNOVEX.Mobile.NetworkSearch.Core.Infrastructure;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.HttpService;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.NetworkSearchApi;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.NetworkSearchApi.Requests;
using Xunit;
using ILogger = ALNOVEX.Mobile.NetworkSearch.Core.Logging.ILogger;

namespace ALNOVEX.Tests
{
    public class SearchCoreTests
    {
        static readonly ILogger Logger = Fake<ILogger>.Create().Object;

        [Fact]
        public void QueryString_RepeatsArrayKeys_DropsNullsAndExactZeros()
        {
            // Arrays repeat their key, as in Tiers=1&Tiers=2. An exact zero (PageNum) and a null
            // (FirstName) are dropped, while a fractional value like 0.5 is kept.
            var request = new LocationsRequest { Tiers = new[] { 1, 2 }, Distance = 0.5m, SiteId = 10, PageNum = 0, FirstName = null };

            var query = new HttpService(Logger).CreateQueryString(request, true);

            Assert.Contains("Tiers=1&Tiers=2", query);
            Assert.Contains("Distance=0.5", query);
            Assert.Contains("SiteId=10", query);
            Assert.DoesNotContain("PageNum", query);
            Assert.DoesNotContain("FirstName", query);
        }

        [Fact]
        public async Task GetLocations_OnAnErrorStatus_ReturnsNull()
        {
            using (var server = new LocalServer(r => (500, "{\"message\":\"down\"}")))
            {
                // The store answers every key with the server URL plus "/api/". Locations requests
                // therefore land on /api/locations.
                var store = Fake<IApplicationStore>.Create((name, args) => server.BaseUrl + "/api/");
                var context = new AccountContext(null);
                // The registered token must come back as a Bearer authorization header.
                context.RegisterAccountProperties("member", "First", "Last", "token");
                var api = new NetworkSearchApi(store.Object, new HttpService(Logger), Logger, context);

                // The server answers 500 with a JSON body; the client returns null instead of
                // throwing.
                var result = await api.GetLocations(new LocationsRequest { SiteId = 3 });

                Assert.Null(result);
                Assert.StartsWith("/api/locations?", server.Requests[0].Path);
                Assert.Equal("Bearer token", server.Requests[0].Authorization);
            }
        }
    }
}
