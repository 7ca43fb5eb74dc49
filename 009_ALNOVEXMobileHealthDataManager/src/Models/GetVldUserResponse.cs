/*
 * Maps the user lookup reply's four string fields by exact JSON name. FromJson parses with
 * Converter.Settings and throws on malformed JSON, which GetValidicUser catches and turns into
 * null.
 */
using ALNOVEX.Mobile.HealthDataManager.Models.DTO;
using Newtonsoft.Json;

namespace ALNOVEX.Mobile.HealthDataManager.Models
{
    public class GetVldUserResponse
    {
        [JsonProperty("UserId")]
        public string UserId { get; set; }

        [JsonProperty("AuthenticationToken")]
        public string AuthenticationToken { get; set; }

        [JsonProperty("OrganizationId")]
        public string OrganizationId { get; set; }
        [JsonProperty("AccessToken")]

        public string AccessToken { get; set; }

        public static GetVldUserResponse FromJson(string json) => JsonConvert.DeserializeObject<GetVldUserResponse>(json, Converter.Settings);
    }
}
