/*
 * Sets up a master-detail page that loads a platform-specific CSS stylesheet from the assembly
 * holding FitnessLoginPage and reacts to the menu opening or closing. On iOS, opening the menu
 * saves the detail page and navigation bar colors into fields, applies darker colors and fades the
 * content to half opacity. Closing writes the saved colors back and fades the content in again.
 * The saved values only mean something once the menu has been opened at least once.
 */
using System;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.StyleSheets;
using ALNOVEX.Shell.Helpers;
using ALNOVEX.Mobile.HealthDataManager.Services;

namespace ALNOVEX.Shell.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FitnessMasterDetailPage : MasterDetailPage
    {
        /// <summary>
        /// Filled when the menu opens and read back when it closes; before the first open they hold
        /// the default Color value.
        /// </summary>
        Color _ogContentBgColor;
        Color _ogPageBgColor;
        Color _ogNavBarColor;
        Color _ogNavBarTextColor;
		bool _isAndroid;

		public FitnessMasterDetailPage()
        {
            InitializeComponent();

			_isAndroid = Device.RuntimePlatform.Equals(Device.Android);
			var style = "ALNOVEX.Shell.Resources.Style.";
			// On Android the resource name becomes
			// "ALNOVEX.Shell.Resources.Style.Android_Style.css"; every other platform gets the iOS
			// sheet.
			style += _isAndroid ? "Android_Style.css" : "iOS_Style.css";

			//// register listener
			IsPresentedChanged += Handle_IsPresentedChanged;
			


			// add style sheet to Fitness page
			Resources.Add(StyleSheet.FromAssemblyResource(typeof(FitnessLoginPage).GetTypeInfo().Assembly,
													 style));
        }

        void Handle_IsPresentedChanged(object sender, EventArgs e)
        {
            //// this is a hack to get the menu to display under the hamburger button
            //// if I leave the Width Request as blank it doesn't fit correctly under the hamburger button
			((NavigationPage)Detail).WidthRequest = 5;

			// Android stops after the width change, so its colors and opacity are never touched.
			if (_isAndroid) return;

			if (IsPresented)
            {
                // Assumes Detail is a NavigationPage whose current page is a ContentPage; any
                // other page type throws InvalidCastException.
                var detailPage = (NavigationPage)Detail;
                var contentPage = (ContentPage)detailPage.CurrentPage;

                _ogPageBgColor = contentPage.BackgroundColor;
                _ogContentBgColor = contentPage.Content.BackgroundColor;
                _ogNavBarColor = detailPage.BarBackgroundColor;
                _ogNavBarTextColor = detailPage.BarTextColor;

                contentPage.BackgroundColor = Color.Black;
                contentPage.Content.BackgroundColor = Color.White;
                detailPage.BackgroundColor = Color.DarkGray;
                detailPage.BarBackgroundColor = Color.FromRgb(0, 24, 50);
                detailPage.BarTextColor = Color.FromRgb(168, 168, 168);
                // The fade runs over 250 ms and is not awaited, so the handler returns while it
                // animates.
                contentPage.Content.FadeTo(0.5, 250, Easing.SinOut);
            }
            else
            {
                var detailPage = (NavigationPage)Detail;
                var contentPage = (ContentPage)detailPage.CurrentPage;

                contentPage.BackgroundColor = _ogPageBgColor;
                contentPage.Content.BackgroundColor = _ogContentBgColor;
                detailPage.BarTextColor = _ogNavBarTextColor;
                detailPage.BackgroundColor = _ogPageBgColor;
                detailPage.BarBackgroundColor = _ogNavBarColor;


                contentPage.Content.FadeTo(1, 250, Easing.Linear);
            }
        }
    }
}
