/*
 * Another Xamarin.Forms page; its layout and controls come from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.SessionTracking.Services.Views
{
    public partial class ViewA : ContentPage
    {
        public ViewA()
        {
            InitializeComponent();
        }
    }
}
