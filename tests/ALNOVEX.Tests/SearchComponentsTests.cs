/*
 * Exercises the location search box and the results list. Neither holds a reference to the other:
 * the box geocodes a query and publishes SearchEventArgs on the messaging center, and the results
 * view model still reacts to that search by querying the network search API. Subscribing in the
 * constructor and unsubscribing in Dispose gives each test a fresh subscription and an empty
 * _messages list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALNOVEX.Connect.Models.Models.API.Search;
using ALNOVEX.Mobile.NetworkSearch.Components.Models.LocationSearchBox;
using ALNOVEX.Mobile.NetworkSearch.Components.ViewModels;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Geocoder;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Places;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.NetworkSearchApi;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.NetworkSearchApi.Requests;
using Prism.Logging;
using Xamarin.Forms;
using Xunit;
using GeoLocation = ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Geocoder.Location;
using Location = ALNOVEX.Connect.Models.Models.API.Search.Location;

namespace ALNOVEX.Tests
{
    public class SearchComponentsTests : IDisposable
    {
        readonly List<SearchExecutedEventArgs> _messages = new List<SearchExecutedEventArgs>();
        /// <summary>
        /// What the default geocoder fake returns for every call; it stays null unless a test sets
        /// it.
        /// </summary>
        GeocoderResults _geocode;

        public SearchComponentsTests()
        {
            MessagingCenter.Subscribe<LocationSearchBoxViewModel, SearchExecutedEventArgs>(this, "SearchEventArgs", (box, e) => _messages.Add(e));
        }

        public void Dispose() => MessagingCenter.Unsubscribe<LocationSearchBoxViewModel, SearchExecutedEventArgs>(this, "SearchEventArgs");

        /// <summary>
        /// A test can pass its own geocoder fake to inspect its calls afterwards.
        /// </summary>
        LocationSearchBoxViewModel Box(Fake<IGeocoderService> geocoder = null) => new LocationSearchBoxViewModel(Fake<IPlacesService>.Create().Object,
            (geocoder ?? Fake<IGeocoderService>.Create((name, args) => _geocode)).Object, Fake<ILoggerFacade>.Create().Object);

        [Fact]
        public async Task Search_EmptyQuery_SendsNothing()
        {
            var geocoder = Fake<IGeocoderService>.Create();

            // An empty query stops before geocoding, so neither a message nor a geocoder call
            // happens.
            await Box(geocoder).Search("");

            Assert.Empty(_messages);
            Assert.Empty(geocoder.Calls);
        }

        [Fact]
        public async Task Search_NullGeocode_SendsNoResult()
        {
            // A null geocode still sends one message, flagged as having no result.
            await Box().Search("nowhere");

            Assert.False(Assert.Single(_messages).HasResult);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task Results_FollowTheBoxSearch_NullApiResultIsEmpty(bool apiAnswers)
        {
            // One geocoder hit at 39.7, -104.9; these coordinates must reach the locations
            // request.
            _geocode = new GeocoderResults { Results = new List<GeocoderResult> { new GeocoderResult { Geometry = new Geometry { Location = new GeoLocation { Latitude = 39.7m, Longitude = -104.9m } } } } };
            var api = Fake<INetworkSearchApi>.Create((name, args) => apiAnswers ? new Locations { List = new List<Location> { new Location(), new Location() } } : null);
            var results = new LocationSearchResultsViewModel(api.Object);

            await Box().Search("Denver");

            var request = (LocationsRequest)api.Calls[0].Args[0];
            Assert.Equal((39.7m, -104.9m), (request.Latitude, request.Longitude));
            // Two locations when the API answers; a null API result leaves an empty list rather
            // than failing.
            Assert.Equal(apiAnswers ? 2 : 0, results.Locations.Count);
        }
    }
}
