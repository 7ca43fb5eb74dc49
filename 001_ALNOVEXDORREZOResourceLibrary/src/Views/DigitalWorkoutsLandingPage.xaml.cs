/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.DORREZO.ResourceLibrary.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalWorkoutsLandingPage : ContentPage
    {
        public DigitalWorkoutsLandingPage()
        {
            // Builds the XAML-defined elements; named element fields stay null until this runs.
            InitializeComponent();
        }
    }
}
