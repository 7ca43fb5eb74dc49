/*
 * Json.NET shapes for a Google Places autocomplete response. PlacesResults holds the status and
 * the "predictions" array, exposed as AutoCompletePlaces. Each prediction carries a description,
 * identifiers and a structured split into main and secondary text.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Places
{
    public class PlacesResultItem
    {
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("place_id")]
        public string PlaceId { get; set; }
        [JsonProperty("reference")]
        public string Reference { get; set; }
        [JsonProperty("structured_formatting")]
        public PlacesResultItemFormatted StructuredFormatting { get; set; }
    }

    public class PlacesResultItemFormatted
    {
        [JsonProperty("main_text")]
        public string MainText { get; set; }
        [JsonProperty("secondary_text")]
        public string SecondaryText { get; set; }
    }

    public class PlacesResults
    {
        [JsonProperty("status")]
        public string Status { get; set; }
        /// <summary>
        /// Binding uses the JSON key in the attribute, so the property can be renamed, but changing
        /// "predictions" breaks deserialization.
        /// </summary>
        [JsonProperty("predictions")]
        public List<PlacesResultItem> AutoCompletePlaces { get; set; }
    }
}
