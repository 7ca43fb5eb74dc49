/*
 * Json.NET shapes for a Google Geocoding response: a status plus a list of results, each holding
 * its geometry and its type strings. GeocoderService checks Status against "OK" and
 * "ZERO_RESULTS".
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Geocoder
{
    public class GeocoderResult
    {
        [JsonProperty("geometry")]
        public Geometry Geometry { get; set; }

        [JsonProperty("types")]
        public List<string> Types { get; set; }
    }

    public class GeocoderResults
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("results")]
        public List<GeocoderResult> Results { get; set; }
    }
}
