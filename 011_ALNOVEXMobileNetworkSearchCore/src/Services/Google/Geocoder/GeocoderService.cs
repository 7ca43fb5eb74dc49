/*
 * Geocodes free text by building a Google Geocoding request URL from the base address and API key
 * in the application store, then sending it through IHttpService. A null from the HTTP layer,
 * which comes from an exception or a non-success status code, passes through unchanged. A status
 * other than "OK" or "ZERO_RESULTS" is logged as a warning and also becomes null. Callers
 * therefore get null for failures and a result with an empty list for no match.
 */
using ALNOVEX.Mobile.NetworkSearch.Core.Infrastructure;
using ALNOVEX.Mobile.NetworkSearch.Core.Logging;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.HttpService;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Geocoder
{
    public class GeocoderService : IGeocoderService
    {
        private IApplicationStore _ApplicationStore;
        private IHttpService _HttpService;
        private ILogger _Logger;

        public GeocoderService(
            IApplicationStore applicationStore,
            IHttpService httpService,
            ILogger logger)
        {
            _ApplicationStore = applicationStore;
            _HttpService = httpService;
            _Logger = logger;
        }

        public async Task<GeocoderResults> Geocode(string text)
        {
            var baseUri = new Uri(_ApplicationStore.FindString("GOOGLE_MAPS_BASE_ADDRESS"));
            var apiKey = _ApplicationStore.FindString("GOOGLE_MAPS_API_KEY");
            // EscapeDataString keeps spaces, ampersands and similar characters in the text from
            // breaking the query; the key is appended without escaping.
            var path = "api/geocode/json?address=" + Uri.EscapeDataString(text) + "&key=" + apiKey;

            // The relative path resolves against the base by standard URI rules, so a base whose
            // path lacks a trailing slash has its last segment replaced.
            var uri = new Uri(baseUri, path);

            var headers = new Dictionary<string, string>();

            var response = await _HttpService.SendRequestAsync<GeocoderResults>(uri, HttpMethod.Get, headers, null);
            if (response != null && response.Status != "OK" && response.Status != "ZERO_RESULTS")
            {
                _Logger.Log($"Geocoder Service returned invalid status: {response.Status}", Category.Warn, Priority.Medium);
                return null; // error
            }

            return response;
        }
    }
}
