/*
 * Code-behind for the Apple Watch onboarding page. The constructor builds the view, stores the
 * injected services, and adjusts the navigation margin on matching iPhone models. On Android
 * screens below the stored LOW_DENSITY_SCREENS height it shrinks only the next button, then loads
 * an Android or iOS stylesheet from embedded resources. A completed pan of more than 20 units left
 * or right asks OnBoardAppleWatchPageViewModel for the next or previous page.
 */
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.FitApp.OnBoarding.ViewModels;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using Prism.AppModel;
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
    public partial class OnBoardAppleWatchPage : ContentPage
    {
        /// <summary>
        /// Swipe threshold for OnPanUpdate, doubling as the top margin value in
        /// AdjustBottonPaddings.
        /// </summary>
        private const double xOffset = 20;

        private IDeviceInfoService _deviceInfoService { get; }
        private IApplicationStore _applicationStore { get; set; }
        private IDisplayInfo _displayInfo { get; set; }

        public OnBoardAppleWatchPage(IDeviceInfoService deviceInfoService, IApplicationStore applicationStore, IDisplayInfo displayInfo)
        {
            InitializeComponent();
            _deviceInfoService = deviceInfoService;
            _applicationStore = applicationStore;
            _displayInfo = displayInfo;
            AdjustBottonPaddings();
            var resource = Device.RuntimePlatform.Equals(Device.Android);
            if (resource)
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                // Only nextButton is reduced here. The threshold key must be present in the
                // store's properties, since it is read by indexer; a converted height of 600
                // against 700 triggers the change.
                if (_displayInfo.ConvertPxToDp(mainDisplayInfo.Height) < Convert.ToInt32(_applicationStore.Properties["LOW_DENSITY_SCREENS"]))
                {
                    nextButton.HeightRequest = 35;

                }
            }
            string resourceRef = "ALNOVEX.Mobile.FitApp.OnBoarding.Style.";
            resourceRef += resource ? "Android_Style.css" : "iOS_Style.css";
            // The stylesheet is looked up in the assembly that contains OnBoardFitnessInfoPage.
            this.Resources.Add(StyleSheet.FromAssemblyResource(typeof(OnBoardFitnessInfoPage).GetTypeInfo().Assembly, resourceRef));
        }

        /// <summary>
        /// TotalX below -20 (a leftward drag) moves forward; above 20 moves back. Pans still in
        /// progress, or with a view model of another type, are ignored.
        /// </summary>
        public void OnPanUpdate(object sender, PanUpdatedEventArgs e)
        {
            if (e.StatusType == GestureStatus.Completed)
            {
                var viewModel = BindingContext as OnBoardAppleWatchPageViewModel;
                if (viewModel != null)
                {
                    if (e.TotalX < -xOffset)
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
            // Matches either substring in the model or machine name and then sets margins of top
            // 20 and bottom 30 on NavigationSection.
            if (info.ModelName.Contains("iPhone11") || info.MachineName.Contains("iPhone X"))
            {
                NavigationSection.Margin = new Thickness(0, xOffset, 0, 30);
            }
        }
    }
}
