/*
 * Code-behind for a disclaimer page that shows no swipe handling. The constructor builds the XAML
 * view and stores the device info service. It then shifts the accept button on matching iPhone
 * models and adds the Android or iOS stylesheet from embedded resources.
 */
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using System;
using System.Reflection;
using Xamarin.Essentials;
using DeviceInfo = ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService.DeviceInfo;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FitRewardsDisclaimerPage : ContentPage
    {
        private IDeviceInfoService _deviceInfoService { get; }

        public FitRewardsDisclaimerPage(IDeviceInfoService deviceInfoService)
        {
            InitializeComponent();
            _deviceInfoService = deviceInfoService;
            // Must follow the assignment of _deviceInfoService, which AdjustBottonPaddings reads.
            AdjustBottonPaddings();
            var resource = Device.RuntimePlatform.Equals(Device.Android);
            string resourceRef = "ALNOVEX.Mobile.FitApp.OnBoarding.Style.";
            resourceRef += resource ? "Android_Style.css" : "iOS_Style.css";
            this.Resources.Add(StyleSheet.FromAssemblyResource(typeof(OnBoardFitnessInfoPage).GetTypeInfo().Assembly, resourceRef));
        }

        private void AdjustBottonPaddings()
        {
            DeviceInfo info = _deviceInfoService.GetDeviceInfo();
            // Either name containing its substring triggers the change; unlike the swiping pages,
            // this page adjusts acceptButton with a top margin of 10 and a bottom margin of 30.
            if (info.ModelName.Contains("iPhone11") || info.MachineName.Contains("iPhone X"))
            {
                acceptButton.Margin = new Thickness(0, 10, 0, 30);
            }
        } 
    }
}
