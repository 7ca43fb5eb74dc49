/*
 * Tests the network search page view model. It builds its web view source URL and start script
 * from two app properties: the search parameters and the optional place parameters. It cancels
 * navigations that leave the allowed hosts and passes them to the system browser.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using ALNOVEX.NetworkSearch.Mobile.ViewModels;
using Prism.AppModel;
using Xam.Plugin.WebView.Abstractions.Delegates;
using StandIn.Device;
using Xunit;

namespace ALNOVEX.Tests
{
    public class NetworkSearchTests
    {
        /// <summary>
        /// Seeds the two properties the view model reads, then builds it. When q is null the place
        /// entry is null, so the first expected URL ends in a bare question mark with no query.
        /// </summary>
        static NetworkSearchPageViewModel Page(string envPrefix, string q)
        {
            dynamic search = new ExpandoObject();
            search.envPrefix = envPrefix;
            search.apiToken = "t";
            dynamic place = null;
            if (q != null)
            {
                place = new ExpandoObject();
                // Decimal literals print as 39.7 and -104.9 in the query, which is why the
                // expected URL carries them unchanged.
                place.lat = 39.7m;
                place.lng = -104.9m;
                place.locationType = "locality";
                place.q = q;
            }
            TestPhone.StartApp(new Dictionary<string, object> { { "networkSearch.searchParameters", search }, { "networkSearch.urlParameters", place } });
            return new NetworkSearchPageViewModel(null, null, null, null, new ApplicationStore());
        }

        /// <summary>
        /// In the second row a non-empty prefix goes in front of the host, followed by a dot. The
        /// place fields keep their insertion order. "Denver, CO" is form-encoded, with the comma as
        /// %2c and the space as +.
        /// </summary>
        [Theory]
        [InlineData("", null, "https://search.provider-portal.example/V1/NetworkSearch?")]
        [InlineData("qa", "Denver, CO", "https://qa.search.provider-portal.example/V1/NetworkSearch?lat=39.7&lng=-104.9&locationType=locality&q=Denver%2c+CO")]
        public void SourceUrl_CarriesPrefixAndPlace_ScriptCarriesTheParameters(string envPrefix, string q, string url)
        {
            var page = Page(envPrefix, q);

            Assert.Equal(url, page.SourceUrl);
            // The start script is onStart called with the search parameters as JSON, in insertion
            // order: envPrefix first, then apiToken.
            Assert.Equal("onStart({\"envPrefix\":\"" + envPrefix + "\",\"apiToken\":\"t\"});", page.ScriptSource);
        }

        [Theory]
        [InlineData("https://search.provider-portal.example/V1/x", false)]
        [InlineData("https://maps.googleapis.com/maps/api/js", false)]
        [InlineData("https://www.example.com/provider-portal", true)]
        public void Navigation_OutsideTheAllowedHostsOpensInTheBrowser(string uri, bool leaves)
        {
            var page = Page("", null);
            var decision = new DecisionHandlerDelegate { Uri = uri };
            var opened = new List<string>();
            // Records OriginalString so the assertion compares exactly the text handed to the
            // decision, with no normalising.
            Action<Uri> record = u => opened.Add(u.OriginalString);
            // Device.OpenUri reaches the stand-in platform's UriOpened (Xamarin.Essentials.StandInDevice.Opened is not told).
            PlatformServices.UriOpened += record;

            page.NavigationStartedCommand.Execute(decision);

            // The handler is detached right after the command so later tests do not add to this
            // list.
            PlatformServices.UriOpened -= record;
            // Cancel is set exactly for the outside host, and that URI is opened once; the search
            // host and the maps script host stay in the web view.
            Assert.Equal(leaves, decision.Cancel);
            Assert.Equal(leaves ? new[] { uri } : new string[0], opened);
        }
    }
}
