/*
 * Home page that hides the back button, builds its XAML and adds the embedded stylesheet for the
 * current platform: Android gets the Android sheet and every other platform gets the iOS sheet.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracker.ViewModels;
using Plugin.Connectivity;
using System.Linq;

namespace ALNOVEX.Mobile.SessionTracker.Views
{
    public partial class SessionHomePage : ContentPage
    {
        Position _myPosition = new Position(32.9007889, -117.2220295);

        public SessionHomePage(IDeviceInfoService deviceInfoService)
        {
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
            var deviceInfo = deviceInfoService.GetDeviceInfo();

            var style_sheet = "ALNOVEX.Mobile.SessionTracker.Style.";
            bool IsAndroid = Device.RuntimePlatform.Equals("Android");

            style_sheet += IsAndroid ? "Android_Style.css" : "iOS_Style.css";
            Resources.Add(StyleSheet.FromAssemblyResource(typeof(SessionHomePage).GetTypeInfo().Assembly, style_sheet));
            
            // Plain substring match on the model name. Only models whose names contain either
            // string have the menu moved; all others keep the bounds set in XAML.
            if (deviceInfo.ModelName.Contains("iPhone11") || deviceInfo.ModelName.Contains("iPhone X"))
            {
                // Whether 0.03 and 0.05 count as proportions or device units depends on the layout
                // flags set on the element.
                AbsoluteLayout.SetLayoutBounds(this.hamburgerMenu, new Rectangle(0.03, 0.05, 61, 61));
            }
        }
    }
}
