/*
 * Carries the outcome of one geocoding search: the query text, whether anything was found, and the
 * location and type of the first result. The empty constructor leaves all of these at their
 * defaults.
 */
using ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Geocoder;

namespace ALNOVEX.Mobile.NetworkSearch.Components.Models.LocationSearchBox
{
    public class SearchExecutedEventArgs
    {
        public string SearchText { get; set; }

        public bool HasResult { get; set; }

        public Location Location { get; set; }

        public string LocationType { get; set; }

        public SearchExecutedEventArgs() { }

        public SearchExecutedEventArgs(string searchText, GeocoderResults geocoderResults)
        {
            SearchText = searchText;
            // A null results object or an empty list leaves HasResult false and Location and
            // LocationType null.
            if (geocoderResults?.Results != null && geocoderResults.Results.Count > 0)
            {
                HasResult = true;

                if (geocoderResults.Results[0]?.Geometry?.Location != null)
                    Location = geocoderResults.Results[0].Geometry.Location;

                if (geocoderResults.Results[0]?.Types != null)
                    LocationType = geocoderResults.Results[0].Types.Count > 0 ? geocoderResults.Results[0].Types[0] : "0";
            }
        }
    }
}
