/*
 * Code-behind for the fitness-centre onboarding page. The constructor builds the view, stores
 * services, and fixes the navigation margin on matching iPhones. On short Android screens it
 * shrinks the next button, and it loads the platform stylesheet. It also picks the background
 * image from the BENEFIT_NAME application property. Completed horizontal pans beyond 20 units
 * become next-page or previous-page requests on OnBoardFitnessInfoPageViewModel.
 */
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.FitApp.OnBoarding.ViewModels;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using Prism.AppModel;
using Prism.Ioc;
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
    public partial class OnBoardFitnessInfoPage : ContentPage
    {
        /// <summary>
        /// Pan distance a swipe must exceed, also used as the top margin when the navigation
        /// section is adjusted.
        /// </summary>
        private const double xOffset = 20;

        private IDeviceInfoService _deviceInfoService { get; }
        private IApplicationStore _applicationStore { get; set; }
        private IDisplayInfo _displayInfo { get; set; }
        
        public OnBoardFitnessInfoPage(IDeviceInfoService deviceInfoService, IApplicationStore applicationStore, IDisplayInfo displayInfo)
        {
            InitializeComponent();
            _deviceInfoService = deviceInfoService;
            _applicationStore = applicationStore;
            _displayInfo = displayInfo;
            AdjustBottonPaddings();
            var resource = Device.RuntimePlatform.Equals(Device.Android);
            if(resource)
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                // Unlike BENEFIT_NAME below, LOW_DENSITY_SCREENS is read without a ContainsKey
                // check. A converted height of 640 against a stored 700 sets nextButton to 35.
                if (_displayInfo.ConvertPxToDp(mainDisplayInfo.Height) < Convert.ToInt32(_applicationStore.Properties["LOW_DENSITY_SCREENS"]))
                {
                    nextButton.HeightRequest = 35;
                }
            }
            string resourceRef = "ALNOVEX.Mobile.FitApp.OnBoarding.Style.";
            resourceRef += resource ? "Android_Style.css" : "iOS_Style.css";
            this.Resources.Add(StyleSheet.FromAssemblyResource(typeof(OnBoardFitnessInfoPage).GetTypeInfo().Assembly, resourceRef));


            // A missing key yields an empty string rather than an exception, and an empty string
            // leads to the default image.
            var benefitName = _applicationStore.Properties.ContainsKey("BENEFIT_NAME") ? _applicationStore.Properties["BENEFIT_NAME"].ToString() : "";
            // Only the exact, case-sensitive value "HasSilverAndFit" selects the _SF image; any
            // other value, including an empty string, uses Onboard_FitnessCenters.png.
            BackgroundImage.Source = benefitName == "HasSilverAndFit" ? "Onboard_FitnessCenters_SF.png" : "Onboard_FitnessCenters.png";
        }

        /// <summary>
        /// Handles only completed pans on an OnBoardFitnessInfoPageViewModel: TotalX -30 goes to
        /// NextPage, +30 to PrevPage, and values within ±20 are dropped.
        /// </summary>
        public void OnPanUpdate(object sender, PanUpdatedEventArgs e)
        {
            if (e.StatusType == GestureStatus.Completed)
            {
                var viewModel = BindingContext as OnBoardFitnessInfoPageViewModel;
                if(viewModel!=null)
                {
                    if(e.TotalX < -xOffset)
                    {
                        viewModel.OnNextPage(Helpers.OnBoardPages.PageId.NextPage);
                    }
                    if (e.TotalX > xOffset)
                    {
                        viewModel.OnNextPage(Helpers.OnBoardPages.PageId.PrevPage);
                    }
                }
            }
        }

        private void AdjustBottonPaddings()
        {
            DeviceInfo info = _deviceInfoService.GetDeviceInfo();
            // Either substring match moves NavigationSection with a 20 top and 30 bottom margin.
            if (info.ModelName.Contains("iPhone11") || info.MachineName.Contains("iPhone X"))
            {
                NavigationSection.Margin = new Thickness(0, xOffset, 0, 30);
            }
        }
    }
}
