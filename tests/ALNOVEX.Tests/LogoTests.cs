/*
 * Tests the logo service's lookup against a local HTTP server and against faked account and API
 * services. Service(logo) starts the app with a logo customization URL set and fakes a bearer
 * token and an API answer carrying the given logo, so each test sees a fixed lookup result. The
 * two-argument Service builds the service on whatever context and API client it is given.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ALNOVEX.LogoModule.Services.Implementations;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Implementations;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Prism.AppModel;
using Xunit;

namespace ALNOVEX.Tests
{
    public class LogoTests
    {
        static ImageService Service(IAccountContext context, IAPIRequestService api) =>
            new ImageService(context, api, new ApplicationStore(), Fake<ILogger>.Create().Object, null);

        static ImageService Service(Logo logo)
        {
            TestPhone.StartApp(new Dictionary<string, object> { { "LOGO_CUSTOMIZATION_URL", "https://logo.example" } });
            var context = Fake<IAccountContext>.Create((name, args) => "bearer");
            var api = Fake<IAPIRequestService>.Create((name, args) => new LogoInfo { Logo = logo });
            return Service(context.Object, api.Object);
        }

        [Fact]
        public async Task Lookup_RunsOnceAndIsShared()
        {
            // The local server answers /auth with a bearer token and every other path with a logo.
            // Three calls, two of them concurrent, must still produce only one token request and
            // one logo request.
            using (var server = new LocalServer(r => r.Path == "/auth"
                ? (200, "{\"BearerToken\":\"b\"}")
                : (200, "{\"Logo\":{\"CobrandColorLogoUrl\":\"c\",\"CobrandWhiteLogoUrl\":\"w\"}}")))
            using (var api = new APIRequestService())
            {
                TestPhone.StartApp(new Dictionary<string, object> { { "LOGO_CUSTOMIZATION_URL", server.BaseUrl } });
                var context = new AccountContext(api);
                context.RegisterAccountProperties("member", "First", "Last", "token");
                var service = Service(context, api);

                await Task.WhenAll(service.GetClientLogoURLAsync(true), service.GetProductLogoVisibilityAsync());
                await service.GetClientLogoURLAsync(false);

                Assert.Equal(new[] { "POST /auth", "GET /Logo" }, server.Requests.ConvertAll(r => r.Method + " " + r.Path));
                // The logo request carries the fetched token under the Bearer scheme.
                Assert.Equal("Bearer b", server.Requests[1].Authorization);
            }
        }

        [Theory]
        [InlineData(true, "colour")]
        [InlineData(false, "white")]
        public async Task ClientLogoUrl_DarkGivesColourElseWhite(bool useDarkLogo, string expected)
        {
            var service = Service(new Logo { CobrandColorLogoUrl = "colour", CobrandWhiteLogoUrl = "white" });

            // useDarkLogo true picks the colour URL and false picks the white one.
            Assert.Equal(expected, await service.GetClientLogoURLAsync(useDarkLogo));
        }

        [Theory]
        [InlineData(null, true)]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public async Task ProductLogo_VisibleWithoutLogoElseUnlessHidden(bool? hideSiteLogo, bool visible)
        {
            // The null case passes no logo at all, and the product logo is then visible. When a
            // logo is present, HideSiteLogo decides, and the visibility is its opposite.
            var logo = hideSiteLogo.HasValue ? new Logo { CobrandColorLogoUrl = "c", CobrandWhiteLogoUrl = "w", HideSiteLogo = hideSiteLogo.Value } : null;

            Assert.Equal(visible, await Service(logo).GetProductLogoVisibilityAsync());
        }
    }
}
