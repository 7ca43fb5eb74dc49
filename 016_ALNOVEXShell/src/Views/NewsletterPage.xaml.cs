/*
 * Builds the newsletter page and attaches an embedded stylesheet picked for the current platform.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;

namespace ALNOVEX.Shell.Views {
    public partial class NewsletterPage : ContentPage {
        public NewsletterPage() {
            InitializeComponent();

            // Android gets Android_Style.css; every other platform falls back to iOS_Style.css.
            string assetName = Device.RuntimePlatform.Equals("Android") ? "ALNOVEX.Shell.Resources.Style." + 
                              "Android_Style.css" : "ALNOVEX.Shell.Resources.Style." + "iOS_Style.css";
            // Looked up in FitnessLoginPage's assembly, so the resource must be embedded there.
            Resources.Add(StyleSheet.FromAssemblyResource(typeof(FitnessLoginPage).
                          GetTypeInfo().Assembly, assetName));
        }
    }
}
