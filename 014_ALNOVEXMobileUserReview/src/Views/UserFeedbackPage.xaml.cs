/*
 * Code-behind for the feedback page. It turns on the iOS safe area, loads a platform-specific
 * embedded stylesheet, and keeps a character counter in step with the editor.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System;
using Xamarin.Forms.StyleSheets;
using System.Reflection;

namespace ALNOVEX.Mobile.UserReview.Views
{
    public partial class UserFeedbackPage : ContentPage
    {
        public UserFeedbackPage()
        {
            InitializeComponent();

            this.On<iOS>().SetUseSafeArea(true);

            var isAndroidDevice = Device.RuntimePlatform.Equals("Android");
            // Android gets Android_Style.css and every other platform gets iOS_Style.css, loaded
            // from this embedded resource path.
            string stylesheetFoldeName = "ALNOVEX.Mobile.UserReview.Style.";
            stylesheetFoldeName += isAndroidDevice ? "Android_Style.css" : "iOS_Style.css";
            Resources.Add(StyleSheet.FromAssemblyResource(typeof(UserFeedbackPage).GetTypeInfo().Assembly, stylesheetFoldeName));
        }

        private void FeedbackEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A null editor or null text counts as 0; 12 typed characters show "12/2000".
            int characterCount = feedbackEditor?.Text?.Length ?? default(int);
            characterCounter.Text = $"{characterCount.ToString()}/2000";
        }
    }
}
