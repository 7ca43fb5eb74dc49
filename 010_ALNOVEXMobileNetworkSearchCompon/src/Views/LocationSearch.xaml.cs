/*
 * Location search box view that hands itself to its LocationSearchViewModel whenever its binding
 * context changes, raises SearchExecuted when asked, and sizes its suggestions list to the number
 * of suggested places.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using ALNOVEX.Mobile.NetworkSearch.Components.Models.LocationSearchBox;
using ALNOVEX.Mobile.NetworkSearch.Components.ViewModels;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Places;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Behaviors;

namespace ALNOVEX.Mobile.NetworkSearch.Components.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationSearch : ContentView, ILocationSearchBox
    {       
        /// <summary>
        /// The cast runs on every read, so a binding context of another type throws
        /// InvalidCastException.
        /// </summary>
        LocationSearchViewModel _Model => (LocationSearchViewModel)BindingContext;

        public event EventHandler<SearchExecutedEventArgs> SearchExecuted;
        public void OnSearchExecuted(SearchExecutedEventArgs e)
        {
            SearchExecuted?.Invoke(this, e);
        }

        public void OnPlacesSuggestedChanged(IEnumerable<PlacesResultItem> places)
        {
            var height = 35;
            var count = places.Count();
            // Each row gets 35 units, so three places request 105 and an empty sequence collapses
            // the list to 0.
            ListViewPlaces.HeightRequest = count * height;
        }

        public LocationSearch()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Runs after the base call, so the new context is in place, and gives that model a
            // reference to this view.
            _Model.LocationSearch = this;
        }

    }
}
