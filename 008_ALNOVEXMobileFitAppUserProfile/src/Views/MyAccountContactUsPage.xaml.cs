/*
 * Code-behind for a contact content page; construction only loads the controls declared in its
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.FitApp.UserProfile.Views
{
    public partial class MyAccountContactUsPage : ContentPage
    {
        #region Constructors

        public MyAccountContactUsPage()
        {
            InitializeComponent();
        }

        #endregion
    }
}
