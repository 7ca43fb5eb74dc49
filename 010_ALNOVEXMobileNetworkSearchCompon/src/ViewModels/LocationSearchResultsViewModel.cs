/*
 * Listens for search messages from LocationSearchBoxViewModel and turns a successful geocode into
 * a locations request to the network search API. The returned list is exposed as Locations. A null
 * payload, or one without a result, resets Locations to an empty collection. The subscription is
 * made in the constructor against this instance.
 */
using ALNOVEX.Connect.Models.Models.API.Search;
using ALNOVEX.Mobile.NetworkSearch.Components.Models.LocationSearchBox;
using ALNOVEX.Mobile.NetworkSearch.Core.Infrastructure;
using MvvmHelpers;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.NetworkSearchApi;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.NetworkSearchApi.Requests;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.NetworkSearch.Components.ViewModels
{
    public class LocationSearchResultsViewModel : BaseViewModel
    {
        private ObservableCollection<Location> _Locations;
        public ObservableCollection<Location> Locations { get => _Locations; set { if (Object.Equals(_Locations, value)) return; _Locations = value; OnPropertyChanged(); } }
        private INetworkSearchApi _NetworkSearchApi;
        public LocationSearchResultsViewModel(INetworkSearchApi networkSearchApi)
        {
            _NetworkSearchApi = networkSearchApi;
            // MessagingCenter matches on sender type as well as message name. Only messages sent
            // by a LocationSearchBoxViewModel (the search box placed on the dashboard) reach this handler.
            MessagingCenter.Subscribe<LocationSearchBoxViewModel, SearchExecutedEventArgs>(this, Services.Shared.PubSubConstants.SearchEventArgs, async (locationSearchViewModel, eventArgs) =>
            {
                // HasResult is true only when the geocoder returned at least one result.
                if (eventArgs != null && eventArgs.HasResult)
                {
                    await GetResults(eventArgs);
                }
                else
                {
                    Locations = new ObservableCollection<Location>();
                }
            });
        }

        private async Task GetResults(SearchExecutedEventArgs eventArgs)
        {
            // Only latitude and longitude come from the search. Distance, site, contract, net code
            // and tiers 1 and 2 are fixed values sent with every request.
            LocationsRequest request = new LocationsRequest
            {
                Latitude = eventArgs.Location.Latitude,
                Longitude = eventArgs.Location.Longitude,
                Distance = 60,
                SiteId = 21,
                Contracts = new string[] { "T10004" },
                NetCodes = new int[] { 43 },
                Tiers = new int[] { 1, 2 }
            };
            Locations locations = await _NetworkSearchApi.GetLocations(request);
            // A null response or a null List both become an empty collection, so Locations is
            // never set to null here.
            Locations = new ObservableCollection<Location>(locations?.List ?? new List<Location>());
        }

        /// <summary>
        /// Fills Locations with two entries that have only a clinic name set.
        /// </summary>
        private void LoadTestLocations()
        {
            List<Location> locations = new List<Location>();
            locations.Add(new Location { ClinicName = "Clinic #1" });
            locations.Add(new Location { ClinicName = "Clinic #2" });
            Locations = new ObservableCollection<Location>(locations);
        }
    }
}
