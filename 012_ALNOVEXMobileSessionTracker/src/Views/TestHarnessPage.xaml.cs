using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracker.Views
{
    /// <summary>
    /// Signs in with a typed access token, then opens the home page.
    /// </summary>
    public partial class TestHarnessPage : ContentPage
    {
        public TestHarnessPage()
        {
            InitializeComponent();
        }
    }
}
