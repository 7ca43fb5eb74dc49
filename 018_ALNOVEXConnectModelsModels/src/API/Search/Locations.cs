/*
 * Location results under the JSON key "locations", plus Meta counts; the constructor makes List
 * non-null, but Meta stays null until set.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALNOVEX.Connect.Models.Models.API.Search
{
    public class Locations
    {
        public Locations()
        {
            List = new List<Location>();
        }

        public Meta Meta { get; set; }

        [JsonProperty("locations")]
        public List<Location> List { get; set; }
    }
}
