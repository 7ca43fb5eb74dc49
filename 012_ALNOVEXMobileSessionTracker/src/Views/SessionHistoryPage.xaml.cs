/*
 * Session history page that hides the back button, builds its XAML and then adds the embedded
 * stylesheet for the current platform.
 */
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.SessionTracker.Views
{
    public partial class SessionHistoryPage : ContentPage
    {
        public SessionHistoryPage()
        {
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
            var style_sheet = "ALNOVEX.Mobile.SessionTracker.Style.";
            bool IsAndroid = Device.RuntimePlatform.Equals("Android");
            style_sheet += IsAndroid ? "Android_Style.css" : "iOS_Style.css";
            Resources.Add(StyleSheet.FromAssemblyResource(typeof(SessionHistoryPage).GetTypeInfo().Assembly, style_sheet));
        }

        void Tap_Dropdown(object sender, System.EventArgs e)
        {
            // In Xamarin.Forms, giving focus to a Picker opens its list of choices.
            this.rangePicker.Focus();
        }
    }
}
