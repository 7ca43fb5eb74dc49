/*
 * Maps the verify-credentials reply into three parts: a Summary with status and paging data, its
 * echoed request Params, and an Organization with counters. FromJson parses with
 * Converter.Settings, so members typed object receive raw JSON values rather than typed ones.
 */
using ALNOVEX.Mobile.HealthDataManager.Models.DTO;
using Newtonsoft.Json;

namespace ALNOVEX.Mobile.HealthDataManager.Models
{

    public class VerifyCredentialsResponse
    {
        [JsonProperty("summary")]
        public Summary Summary { get; set; }

        [JsonProperty("organization")]
        public Organization Organization { get; set; }
        public static VerifyCredentialsResponse FromJson(string json) => JsonConvert.DeserializeObject<VerifyCredentialsResponse>(json, Converter.Settings);
    }

    public class Organization
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("users")]
        public long Users { get; set; }

        [JsonProperty("users_provisioned")]
        public long UsersProvisioned { get; set; }

        [JsonProperty("activities")]
        public long Activities { get; set; }

        [JsonProperty("connections")]
        public long Connections { get; set; }

        /// <summary>
        /// Typed object[], so each element arrives as a JObject for a JSON object or as a plain
        /// value for a primitive, not as an Organization.
        /// </summary>
        [JsonProperty("organizations")]
        public object[] Organizations { get; set; }
    }

    public class Summary
    {
        [JsonProperty("status")]
        public long Status { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("results")]
        public long Results { get; set; }

        /// <summary>
        /// With DateParseHandling.None, a date string here stays a string; if the value is absent
        /// or null in the JSON, the property stays null.
        /// </summary>
        [JsonProperty("start_date")]
        public object StartDate { get; set; }

        [JsonProperty("end_date")]
        public object EndDate { get; set; }

        [JsonProperty("offset")]
        public long Offset { get; set; }

        [JsonProperty("limit")]
        public long Limit { get; set; }

        [JsonProperty("params")]
        public Params Params { get; set; }
    }

    public class Params
    {
        [JsonProperty("start_date")]
        public object StartDate { get; set; }

        [JsonProperty("end_date")]
        public object EndDate { get; set; }

        /// <summary>
        /// Typed object unlike Summary.Offset, so a JSON integer arrives boxed as long and a string
        /// stays a string.
        /// </summary>
        [JsonProperty("offset")]
        public object Offset { get; set; }

        [JsonProperty("limit")]
        public object Limit { get; set; }
    }
}
