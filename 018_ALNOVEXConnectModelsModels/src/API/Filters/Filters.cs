/*
 * Id and name pairs for filters; the wrapper's List property is written and read under the JSON
 * key "Filters".
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALNOVEX.Connect.Models.Models.API.Filters
{
    [Serializable]
    public class Filter
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }

    [Serializable]
    public class Filters
    {
        [JsonProperty("Filters")]
        public List<Filter> List { get; set; }
    }
}
