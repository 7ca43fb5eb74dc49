using Xamarin.Forms;

namespace ALNOVEX.Mobile.CustomerService.Views
{
    /// <summary>
    /// Opened after accept, decline or a privacy link on the terms page when TERMS_USE_PLACEHOLDER is set.
    /// </summary>
    public class TermsPlaceHolderPage : ContentPage
    {
        public TermsPlaceHolderPage()
        {
            Title = "Terms Place Holder";
            Content = new Label { Text = Title };
        }
    }
}
