/*
 * Code-behind for a plain content page; its constructor only builds the layout declared in the
 * matching XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.FitApp.UserProfile.Views
{
    public partial class InformationPage : ContentPage
    {
        #region Constuctors

        public InformationPage()
        {
            InitializeComponent();
        }

        #endregion
    }
}
