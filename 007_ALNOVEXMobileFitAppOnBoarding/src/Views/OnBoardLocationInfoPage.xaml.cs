/*
 * Code-behind for the location onboarding page. The constructor builds the view, stores the three
 * services, and offsets the navigation section on matching iPhones. On short Android screens it
 * reduces the next, skip and location buttons, then attaches the platform stylesheet. Completed
 * pans wider than 20 units call OnNextPage on OnBoardLocationInfoPageViewModel with NextPage or
 * PrevPage.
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
    public partial class OnBoardLocationInfoPage : ContentPage
    {
        /// <summary>
        /// Swipe distance threshold for OnPanUpdate, reused as the top margin of the navigation
        /// section.
        /// </summary>
        private const double xOffset = 20;

        private IDeviceInfoService _deviceInfoService { get; }
        private IApplicationStore _applicationStore { get; set; }
        private IDisplayInfo _displayInfo { get; set; }

        public OnBoardLocationInfoPage(IDeviceInfoService deviceInfoService, IApplicationStore applicationStore, IDisplayInfo displayInfo)
        {
            InitializeComponent();
            _deviceInfoService = deviceInfoService;
            _applicationStore = applicationStore;
            _displayInfo = displayInfo;
            // Needs _deviceInfoService set above and NavigationSection created by
            // InitializeComponent.
            AdjustBottonPaddings();
            var resource = Device.RuntimePlatform.Equals(Device.Android);
            if(resource)
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                // All three action buttons shrink to 35 when the dp height falls below the stored
                // value, e.g. 620 < 700. The stored key must exist, because it is read by indexer.
                if (_displayInfo.ConvertPxToDp(mainDisplayInfo.Height) < Convert.ToInt32(_applicationStore.Properties["LOW_DENSITY_SCREENS"]))
                {
                    nextButton.HeightRequest = 35;
                    skipButton.HeightRequest = 35;
                    locationButton.HeightRequest = 35;
                }
            }
            string resourceRef = "ALNOVEX.Mobile.FitApp.OnBoarding.Style.";
            resourceRef += resource ? "Android_Style.css" : "iOS_Style.css";
            // The resource is loaded from this page's own assembly, with the filename chosen by
            // platform.
            this.Resources.Add(StyleSheet.FromAssemblyResource(typeof(OnBoardLocationInfoPage).GetTypeInfo().Assembly, resourceRef));
        }

        /// <summary>
        /// Works only on a completed gesture whose BindingContext is the location view model.
        /// TotalX -40 requests NextPage, +40 requests PrevPage, and small drags within ±20 are
        /// ignored.
        /// </summary>
        public void OnPanUpdate(object sender, PanUpdatedEventArgs e)
        {
            if (e.StatusType == GestureStatus.Completed)
            {
                var viewModel = BindingContext as OnBoardLocationInfoPageViewModel;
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
            // A substring hit on either name gives NavigationSection a top margin of 20 and a
            // bottom margin of 30.
            if (info.ModelName.Contains("iPhone11") || info.MachineName.Contains("iPhone X"))
            {
                NavigationSection.Margin = new Thickness(0, xOffset, 0, 30);
            }
        }
    }
}
