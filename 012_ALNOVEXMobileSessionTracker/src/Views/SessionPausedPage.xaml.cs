using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracker.Views
{
    /// <summary>
    /// Counts down a paused workout; the view model resumes or ends it.
    /// </summary>
    public partial class SessionPausedPage : ContentPage
    {
        public SessionPausedPage()
        {
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
        }
    }
}
