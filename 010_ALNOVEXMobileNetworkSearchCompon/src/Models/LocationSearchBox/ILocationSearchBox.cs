/*
 * Declares two callbacks for a location search box: one when a search executes, and one receiving
 * the suggested Google Places results.
 */
using ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Places;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.NetworkSearch.Components.Models.LocationSearchBox
{
    public interface ILocationSearchBox
    {
        void OnSearchExecuted(SearchExecutedEventArgs e);

        void OnPlacesSuggestedChanged(IEnumerable<PlacesResultItem> places);
    }
}
