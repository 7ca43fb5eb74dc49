/*
 * Builds the page from its XAML, then adds a CSS stylesheet chosen by runtime platform and loaded
 * as an embedded resource. A separate method shortens a grid row on some iPhone models.
 */
using System;
using System.Reflection;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Shell.Views
{
    public partial class ForgotCredentialsPage : ContentPage
    {
        IDeviceInfoService _deviceInfoService { get; }

        public ForgotCredentialsPage(IDeviceInfoService deviceInfoService)
        {
            _deviceInfoService = deviceInfoService;

			InitializeComponent();

            // Any platform other than Android, not just iOS, gets the iOS stylesheet.
            var isAndroid = Device.RuntimePlatform.Equals("Android");
            var resourcePath = "ALNOVEX.Shell.Resources.Style." +
                               (isAndroid ? "Android_Style.css" : "iOS_Style.css");

            // The resource is looked up in the assembly that contains FitnessLoginPage.
            Resources.Add(StyleSheet.FromAssemblyResource(typeof(FitnessLoginPage).GetTypeInfo().Assembly,
                                                          resourcePath, null));
        }

        [Obsolete("No longer in use")]
        void AdjustTopAndBotPaddings()
        {
			var model = _deviceInfoService.GetDeviceInfo().ModelName;
			
			// This is a substring match, so names such as "iPhone XS" also match.
			if (model.Contains("iPhone X"))
			{
				LoginMainGrid_TopRowDef.Height = new GridLength(35);
			}
        }
    }
}
