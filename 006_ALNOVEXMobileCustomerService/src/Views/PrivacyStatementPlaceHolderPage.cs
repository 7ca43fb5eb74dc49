using Xamarin.Forms;

namespace ALNOVEX.Mobile.CustomerService.Views
{
    /// <summary>
    /// Opened instead of the terms page from a privacy link when PRIVACYSTATEMENT_USE_PLACEHOLDER is set.
    /// </summary>
    public class PrivacyStatementPlaceHolderPage : ContentPage
    {
        public PrivacyStatementPlaceHolderPage()
        {
            Title = "Privacy Statement Place Holder";
            Content = new Label { Text = Title };
        }
    }
}
