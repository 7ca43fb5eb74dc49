using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.NetworkSearch.Mobile.Views
{
    /// <summary>
    /// Web view page of the network search site; the view model gives its address and start script.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NetworkSearchPage : ContentPage
    {
        public NetworkSearchPage()
        {
            InitializeComponent();
        }
    }
}
