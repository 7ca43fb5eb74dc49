/*
 * Fetches Google Places autocomplete predictions for typed text, limited to the United States. The
 * URL is built from the base address and API key in the application store and sent through
 * IHttpService as a GET with no extra headers. A null from the HTTP layer passes through. Any
 * status other than "OK" or "ZERO_RESULTS" is logged as a warning and turned into null, so an
 * empty prediction list means no match and null means failure.
 */
using ALNOVEX.Mobile.NetworkSearch.Core.Infrastructure;
using ALNOVEX.Mobile.NetworkSearch.Core.Logging;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.HttpService;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Places
{
    public class PlacesService : IPlacesService
    {
        private IApplicationStore _ApplicationStore;
        private IHttpService _HttpService;
        private ILogger _Logger;

        public PlacesService(
            IApplicationStore applicationStore,
            IHttpService httpService,
            ILogger logger)
        {
            _ApplicationStore = applicationStore;
            _HttpService = httpService;
            _Logger = logger;
        }

        public async Task<PlacesResults> GetPlaces(string text)
        {
            var baseUri = new Uri(_ApplicationStore.FindString("GOOGLE_MAPS_BASE_ADDRESS"));
            var apiKey = _ApplicationStore.FindString("GOOGLE_MAPS_API_KEY");
            // The components filter limits predictions to US places.
            var usaFilter = "components=country:us";
            // Only the input text is escaped; the filter is already URL-safe, and the key is
            // appended as stored.
            var path = "api/place/autocomplete/json?" + usaFilter + "&input=" + Uri.EscapeDataString(text) + "&key=" + apiKey;

            var uri = new Uri(baseUri, path);

            var headers = new Dictionary<string, string>();

            var response = await _HttpService.SendRequestAsync<PlacesResults>(uri, HttpMethod.Get, headers, null);
            // "ZERO_RESULTS" counts as success, so an empty prediction list is not logged.
            if (response != null && response.Status != "OK" && response.Status != "ZERO_RESULTS")
            {
                _Logger.Log($"Places Service returned invalid status: {response.Status}", Category.Warn, Priority.Medium);
                return null; // error
            }

            return response;
        }
    }
}
