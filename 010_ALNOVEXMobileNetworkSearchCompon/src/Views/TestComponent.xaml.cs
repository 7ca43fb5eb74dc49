/*
 * A Xamarin.Forms content view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.NetworkSearch.Components.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestComponent : ContentView
    {
        public TestComponent()
        {
            // Builds the children declared in XAML, which must exist before any use.
            InitializeComponent();
        }
    }
}
