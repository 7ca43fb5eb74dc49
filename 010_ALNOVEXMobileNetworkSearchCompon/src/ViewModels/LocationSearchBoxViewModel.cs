/*
 * Drives a location search box. As the text changes, it asks the places service for autocomplete
 * suggestions. On a search or a suggestion pick, it geocodes the text and announces the outcome in
 * two ways: a MessagingCenter message under the shared search key, and direct callbacks on the
 * attached ILocationSearchBox, which may be null. Suggestions live in Places, which is replaced by
 * a new collection rather than edited, and every replacement is also pushed to the search box. The
 * _SkipSuggestPlaces flag stops TextChanged from fetching suggestions while a selection writes
 * SearchText.
 */
using ALNOVEX.Mobile.NetworkSearch.Components.Models.LocationSearchBox;
using ALNOVEX.Mobile.NetworkSearch.Core.Infrastructure;
using MvvmHelpers;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Geocoder;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Places;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.NetworkSearch.Components.ViewModels
{
    public class LocationSearchBoxViewModel : BaseViewModel
    {
        private ICommand _TextChangedCommand;
        public ICommand TextChangedCommand { get => _TextChangedCommand; private set { if (Object.Equals(_TextChangedCommand, value)) return; _TextChangedCommand = value; OnPropertyChanged(); } }

        private ICommand _SearchCommand;
        public ICommand SearchCommand { get => _SearchCommand; private set { if (Object.Equals(_SearchCommand, value)) return; _SearchCommand = value; OnPropertyChanged(); } }

        private ICommand _ItemSelectedCommand;
        public ICommand ItemSelectedCommand { get => _ItemSelectedCommand; private set { if (Object.Equals(_ItemSelectedCommand, value)) return; _ItemSelectedCommand = value; OnPropertyChanged(); } }

        private ILocationSearchBox _LocationSearchBox;
        /// <summary>
        /// Every callback on this box goes through ?., so leaving it unset only silences the direct
        /// notifications.
        /// </summary>
        public ILocationSearchBox LocationSearchBox { get => _LocationSearchBox; set { if (Object.Equals(_LocationSearchBox, value)) return; _LocationSearchBox = value; OnPropertyChanged(); } }

        private ObservableCollection<PlacesResultItem> _Places;
        public ObservableCollection<PlacesResultItem> Places { get => _Places; set { if (Object.Equals(_Places, value)) return; _Places = value; OnPropertyChanged(); } }
        
        private IPlacesService _PlacesService;
        private IGeocoderService _GeocoderService;
        private string _SearchText;
        public string SearchText
        {
            get
            {
                return _SearchText;
            }
            set
            {
                if (_SearchText != value)
                {
                    _SearchText = value;
                    OnPropertyChanged(nameof(SearchText));
                }
            }
        }

        private Prism.Logging.ILoggerFacade _logger;
        public LocationSearchBoxViewModel(IPlacesService googlePlacesService, IGeocoderService googleGeocoderService, ILoggerFacade logger)
        {
            _GeocoderService = googleGeocoderService;
            _PlacesService = googlePlacesService;
            // Command runs these async lambdas as async void, so Execute returns before the search
            // or lookup completes.
            SearchCommand = new Command(async () => await Search());
            TextChangedCommand = new Command(async () => await TextChanged());
            ItemSelectedCommand = new Command<PlacesResultItem>(async (item) => await ItemSelected(item));
            Places = new ObservableCollection<PlacesResultItem>();
            _logger = logger;
        }

        private bool _SkipSuggestPlaces;
        private async Task TextChanged()
        {
            // Whitespace-only text neither fetches nor clears, so earlier suggestions stay
            // visible. Only exactly "" clears. A null SearchText does neither.
            if (!string.IsNullOrWhiteSpace(SearchText) && !_SkipSuggestPlaces)
            {
                await SuggestPlaces();
            }

            if (SearchText == "")
            {
                ClearSuggestedPlaces();
            }
        }

        private async Task ItemSelected(PlacesResultItem selectedItem)
        {
            // The flag is raised before SearchText changes, so any TextChanged run triggered by
            // that change skips the suggestion lookup.
            _SkipSuggestPlaces = true;
            SearchText = selectedItem.Description;
            ClearSuggestedPlaces();
            // Search reads SearchText, which now holds the chosen description. The flag is lowered
            // only after the geocode finishes.
            await Search();
            _SkipSuggestPlaces = false;
        }

        public async Task Search()
        {
            await Search(SearchText);
        }

        public async Task Search(string query)
        {
            // A null or empty query returns without clearing suggestions or sending a message. A
            // whitespace query such as " " passes and is geocoded.
            if (string.IsNullOrEmpty(query))
                return;

            // Clear suggested places
            ClearSuggestedPlaces();

            GeocoderResults geocoderResults = await _GeocoderService.Geocode(query);
            _logger.Log("Geocode executed", Prism.Logging.Category.Info, Prism.Logging.Priority.None);
            // The args are built even when geocoding returned null; in that case HasResult stays
            // false.
            SearchExecutedEventArgs eventArgs = new SearchExecutedEventArgs(query, geocoderResults);
            // Both branches send the same message with the same args. They differ only in the
            // callback, which receives null when geocoding returned nothing.
            if (geocoderResults != null)
            {
                // Notify listeners of search results
                MessagingCenter.Send(this, Services.Shared.PubSubConstants.SearchEventArgs, eventArgs);
                LocationSearchBox?.OnSearchExecuted(eventArgs);
                _logger.Log("MessagingCenter sending eventArgs", Prism.Logging.Category.Info, Prism.Logging.Priority.None);
            }
            else
            {
                // Notify listeners of search results
                MessagingCenter.Send(this, Services.Shared.PubSubConstants.SearchEventArgs, eventArgs);
                LocationSearchBox?.OnSearchExecuted(null);
                _logger.Log("geocoderResults returned null", Prism.Logging.Category.Info, Prism.Logging.Priority.None);
            }
        }

        private async Task SuggestPlaces()
        {
            // The lookup uses the current SearchText, not a parameter.
            PlacesResults places = await _PlacesService.GetPlaces(SearchText);

            // A null response or null list leaves the existing suggestions in place, while an
            // empty list clears them.
            if (places != null)
            {
                List<PlacesResultItem> suggestedPlaces = places.AutoCompletePlaces;
                if (suggestedPlaces != null)
                {
                    if (suggestedPlaces.Count > 0)
                    {
                        Places = new ObservableCollection<PlacesResultItem>(suggestedPlaces);
                        LocationSearchBox?.OnPlacesSuggestedChanged(Places);
                    }
                    else
                    {
                        ClearSuggestedPlaces();
                    }
                }
            }
        }

        private void ClearSuggestedPlaces()
        {
            // A fresh instance is assigned each time, so the Places setter sees a different object
            // and raises the change.
            Places = new ObservableCollection<PlacesResultItem>();
            LocationSearchBox?.OnPlacesSuggestedChanged(Places);
        }
    }
}
