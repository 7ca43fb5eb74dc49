using Xamarin.Forms;

namespace ALNOVEX.Shell.Views
{
    /// <summary>
    /// First page App navigates to; its view model (SplashScreenPageViewModel) moves on to the
    /// login page.
    /// </summary>
    public partial class SplashPage : ContentPage
    {
        public SplashPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
