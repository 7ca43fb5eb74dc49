/*
 * Json.NET shapes for a geocoded result's geometry: a location type string and a location whose
 * "lng" and "lat" keys bind to public decimal fields. Both classes keep parameterless constructors
 * for deserialization, and their other constructors take longitude before latitude.
 */
using Newtonsoft.Json;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Geocoder
{
    public class Geometry
    {
        [JsonProperty("location")]
        public Location Location { get; set; }

        [JsonProperty("location_type")]
        public string LocationType { get; set; }

        public Geometry()
        { }

        public Geometry(decimal longitude, decimal latitude, string locationType)
        {
            this.Location = new Location(longitude, latitude);
            LocationType = locationType;
        }
    }

    public class Location
    {
        [JsonProperty("lng")]
        public decimal Longitude;
        [JsonProperty("lat")]
        public decimal Latitude;

        public Location()
        { }

        public Location(decimal longitude, decimal latitude)
        {
            Longitude = longitude;
            Latitude = latitude;
        }
    }
}
