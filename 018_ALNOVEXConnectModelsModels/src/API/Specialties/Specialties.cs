/*
 * Wraps Specialty items under the JSON key "specialties"; the constructor starts List empty rather
 * than null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALNOVEX.Connect.Models.Models.API.Specialties
{
    public class Specialties
    {
        public Specialties()
        {
            List = new List<Specialty>();
        }

        [JsonProperty("specialties")]
        public List<Specialty> List { get; set; }
    }
}
