/*
 * Wraps Language items; JsonProperty maps the List property to the JSON key "languages".
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALNOVEX.Connect.Models.Models.API.Languages
{
    [Serializable]
    public class Languages
    {
        [JsonProperty("languages")]
        public List<Language> List { get; set; }
    }
}
