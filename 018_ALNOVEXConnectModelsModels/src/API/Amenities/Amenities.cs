/*
 * Wraps Amenity records so the JSON key amenities maps to the List property.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ALNOVEX.Connect.Models.Models.API.Amenities
{
    [Serializable]
    public class Amenities
    {
        [JsonProperty(PropertyName = "amenities")]
        public List<Amenity> List { get; set; }
    }
}
