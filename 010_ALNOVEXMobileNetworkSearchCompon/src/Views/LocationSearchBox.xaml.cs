/*
 * Search box view that raises SearchExecuted for listeners and sizes its suggestion list to the
 * number of places. Whenever its binding context changes, it hands itself to the view model
 * through LocationSearchBox, so the model can reach these public members.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Mvvm;
using ALNOVEX.Mobile.NetworkSearch.Components.Models.LocationSearchBox;
using ALNOVEX.Mobile.NetworkSearch.Components.ViewModels;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Places;
using System;

namespace ALNOVEX.Mobile.NetworkSearch.Components.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LocationSearchBox : ContentView, ILocationSearchBox
	{
		public event EventHandler<SearchExecutedEventArgs> SearchExecuted;

		/// <summary>
		/// The cast needs BindingContext to be a LocationSearchBoxViewModel.
		/// </summary>
		private LocationSearchBoxViewModel _Model => (LocationSearchBoxViewModel)BindingContext;

		public void OnSearchExecuted(SearchExecutedEventArgs e)
        {
			SearchExecuted?.Invoke(this, e);
        }

		public void OnPlacesSuggestedChanged(IEnumerable<PlacesResultItem> places)
        {
			var items = 35;
			var count = places.Count();
			// Each row gets 35 units, so 4 places give a height of 140.
			ListViewPlaces.HeightRequest = count * items;
        }

        public LocationSearchBox ()
		{
			InitializeComponent();
		}

        protected override void OnBindingContextChanged()
        {
			base.OnBindingContextChanged();
			// Runs after the base call, so _Model reads the new context.
			_Model.LocationSearchBox = this;
        }
    }
}
