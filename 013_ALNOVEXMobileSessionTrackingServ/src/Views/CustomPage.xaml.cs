/*
 * Xamarin.Forms page whose content is defined in its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.SessionTracking.Services.Views
{
    public partial class CustomPage : ContentPage
    {
        public CustomPage()
        {
            InitializeComponent();
        }
    }
}
