/*
 * Code-behind for a XAML content view that shows location search results, typed to its view model
 * through the binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using ALNOVEX.Mobile.NetworkSearch.Components.ViewModels;

namespace ALNOVEX.Mobile.NetworkSearch.Components.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LocationSearchResults : ContentView
	{
		/// <summary>
		/// The cast yields null while BindingContext is unset and throws if it holds another type.
		/// </summary>
		LocationSearchResultsViewModel _Model => (LocationSearchResultsViewModel)BindingContext;

		public LocationSearchResults()
		{
			// Builds the XAML-declared children, so it must run before they are used.
			InitializeComponent();
		}
	}
}
