/*
 * Runs a location search field. Text changes fetch autocomplete suggestions from the places
 * service into Places. A search or a suggestion pick geocodes the text and reports the outcome
 * both as a MessagingCenter message under the shared search key and through callbacks on the
 * optional LocationSearch box. Places is always swapped for a new collection and each swap is
 * pushed to the box. The _SkipSuggestPlaces flag keeps a selection's own text update from starting
 * another suggestion lookup. Messages carry this type as sender, so subscribers that name
 * LocationSearchBoxViewModel as sender do not receive them.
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
    public class LocationSearchViewModel : BaseViewModel
    {
        private ICommand _TextChangedCommand;
        public ICommand TextChangedCommand { get => _TextChangedCommand; private set { if (Object.Equals(_TextChangedCommand, value)) return; _TextChangedCommand = value; OnPropertyChanged(); } }

        private ICommand _SearchCommand;
        public ICommand SearchCommand { get => _SearchCommand; private set { if (Object.Equals(_SearchCommand, value)) return; _SearchCommand = value; OnPropertyChanged(); } }

        private ICommand _ItemSelectedCommand;
        public ICommand ItemSelectedCommand { get => _ItemSelectedCommand; private set { if (Object.Equals(_ItemSelectedCommand, value)) return; _ItemSelectedCommand = value; OnPropertyChanged(); } }

        private ILocationSearchBox _LocationSearch;
        /// <summary>
        /// Callbacks use ?., so this box can stay null without breaking searches.
        /// </summary>
        public ILocationSearchBox LocationSearch { get => _LocationSearch; set { if (Object.Equals(_LocationSearch, value)) return; _LocationSearch = value; OnPropertyChanged(); } }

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
        public LocationSearchViewModel(IPlacesService googlePlacesService, IGeocoderService googleGeocoderService, ILoggerFacade logger)
        {
            _GeocoderService = googleGeocoderService;
            _PlacesService = googlePlacesService;
            // Each command wraps an async method in an async void lambda, so Execute does not wait
            // for it.
            SearchCommand = new Command(async () => await Search());
            TextChangedCommand = new Command(async () => await TextChanged());
            ItemSelectedCommand = new Command<PlacesResultItem>(async (item) => await ItemSelected(item));
            Places = new ObservableCollection<PlacesResultItem>();
            _logger = logger;
        }

        private bool _SkipSuggestPlaces;
        private async Task TextChanged()
        {
            // Text of only spaces keeps the current suggestions, and null text skips both
            // branches. Only the exact empty string clears them.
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
            // Raised before the text is rewritten, so a TextChanged fired by that write does not
            // fetch suggestions.
            _SkipSuggestPlaces = true;
            SearchText = selectedItem.Description;
            ClearSuggestedPlaces();
            // The search uses the description just written to SearchText. The flag drops only once
            // the geocode has completed.
            await Search();
            _SkipSuggestPlaces = false;
        }

        public async Task Search()
        {
            await Search(SearchText);
        }

        public async Task Search(string query)
        {
            // Null or empty input exits before clearing suggestions or messaging, while a
            // space-only query still reaches the geocoder.
            if (string.IsNullOrEmpty(query))
                return;

            // Clear suggested places
            ClearSuggestedPlaces();

            GeocoderResults geocoderResults = await _GeocoderService.Geocode(query);
            _logger.Log("Geocode executed", Prism.Logging.Category.Info, Prism.Logging.Priority.None);
            // Constructed even for a null geocode, leaving HasResult false and Location null.
            SearchExecutedEventArgs eventArgs = new SearchExecutedEventArgs(query, geocoderResults);
            // Both branches send an identical message. Only the direct callback differs, getting
            // null when no geocode result came back.
            if (geocoderResults != null)
            {
                // Notify listeners of search results
                MessagingCenter.Send(this, Services.Shared.PubSubConstants.SearchEventArgs, eventArgs);
                LocationSearch?.OnSearchExecuted(eventArgs);
                _logger.Log("MessagingCenter sending eventArgs", Prism.Logging.Category.Info, Prism.Logging.Priority.None);
            }
            else
            {
                // Notify listeners of search results
                MessagingCenter.Send(this, Services.Shared.PubSubConstants.SearchEventArgs, eventArgs);
                LocationSearch?.OnSearchExecuted(null);
                _logger.Log("geocoderResults returned null", Prism.Logging.Category.Info, Prism.Logging.Priority.None);
            }
        }

        private async Task SuggestPlaces()
        {
            // The suggestion lookup always reads SearchText rather than taking an argument.
            PlacesResults places = await _PlacesService.GetPlaces(SearchText);

            // A null response or list keeps whatever suggestions are showing, while an empty list
            // triggers a clear.
            if (places != null)
            {
                List<PlacesResultItem> suggestedPlaces = places.AutoCompletePlaces;
                if (suggestedPlaces != null)
                {
                    if (suggestedPlaces.Count > 0)
                    {
                        Places = new ObservableCollection<PlacesResultItem>(suggestedPlaces);
                        LocationSearch?.OnPlacesSuggestedChanged(Places);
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
            // Assigning a new instance makes the setter's equality check fail, so a change
            // notification is raised.
            Places = new ObservableCollection<PlacesResultItem>();
            LocationSearch?.OnPlacesSuggestedChanged(Places);
        }
    }
}
