/*
 * TierRate items, read and written under the JSON key "tierRates".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALNOVEX.Connect.Models.Models.API.TierRates
{
    public class TierRates
    {
        [JsonProperty("tierRates")]
        public List<TierRate> List { get; set; }
    }
}
