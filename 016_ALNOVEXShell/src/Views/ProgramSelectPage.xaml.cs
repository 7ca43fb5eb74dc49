/*
 * Builds the page from its XAML, then adds a stylesheet chosen by runtime platform.
 */
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Shell.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgramSelectPage : ContentPage
    {
        public ProgramSelectPage()
        {
            InitializeComponent();

            bool isAndroid = Xamarin.Forms.Device.RuntimePlatform.Equals("Android");
            string styleSheetUri = "ALNOVEX.Shell.Resources.Style.";

            // Every platform other than Android gets the iOS stylesheet, not just iOS.
            styleSheetUri += isAndroid ? "Android_Style.css" : "iOS_Style.css";

            // The embedded stylesheet is looked up in the assembly that defines FitnessLoginPage.
            Resources.Add(StyleSheet.FromAssemblyResource(typeof(FitnessLoginPage).GetTypeInfo().Assembly, styleSheetUri));

        }
    }
}
