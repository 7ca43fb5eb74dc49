/*
 * Code-behind that only loads the page's compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.HealthDataManager.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestHarnessPage : ContentPage
    {
        public TestHarnessPage()
        {
            // Builds the controls declared in XAML.
            InitializeComponent();
        }
    }
}
