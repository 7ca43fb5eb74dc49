/*
 * Code-behind for an onboarding page that loads a style sheet per platform and sizes controls for
 * short screens and matched iPhone models. It picks its background by benefit. It also turns
 * horizontal swipes into next or previous navigation through an
 * OnBoardResourceLibraryPageViewModel binding context.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using Prism.AppModel;
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.Views
{
    public partial class OnBoardResourceLibraryPage : ContentPage
    {
        private IDeviceInfoService _deviceInfoService { get; }
        private IApplicationStore _applicationStore { get; set; }
        private IDisplayInfo _displayInfo { get; set; }
        private bool _panHandled;
        public OnBoardResourceLibraryPage(IDeviceInfoService deviceInfoService, IApplicationStore applicationStore, IDisplayInfo displayInfo)
        {
            // Must run first, because nextButton, NavigationSection and BackgroundImage are
            // created by InitializeComponent and are used below.
            InitializeComponent();
            _deviceInfoService = deviceInfoService;
            _applicationStore = applicationStore;
            _displayInfo = displayInfo;
            AdjustBottonPaddings();

            if (Device.RuntimePlatform.Equals("Android"))
            {
                var displayInfo1 = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo;

                // Converts the display height from pixels to dp and compares it with the
                // LOW_DENSITY_SCREENS store value; e.g. with a threshold of 600, a 560 dp screen
                // gets a 35-unit button. A missing key or non-numeric value throws.
                if (_displayInfo.ConvertPxToDp(displayInfo1.Height) < Convert.ToInt32(_applicationStore.Properties["LOW_DENSITY_SCREENS"]))
                {
                    nextButton.HeightRequest = 35;
                }
            }


          // This is an embedded resource name, so it must match exactly, e.g.
          // "ALNOVEX.Mobile.FitApp.OnBoarding.Style.Android_Style.css". Every non-Android
          // platform gets the iOS sheet.
          var platformStylePath = "ALNOVEX.Mobile.FitApp.OnBoarding.Style.";
            platformStylePath += Device.RuntimePlatform.Equals("Android") ? "Android_Style.css" : "iOS_Style.css";
            Resources.Add(StyleSheet.FromAssemblyResource(typeof(OnBoardResourceLibraryPage).GetTypeInfo().Assembly, platformStylePath));

            // A missing BENEFIT_NAME becomes an empty string and so selects the default
            // background.
            var selectedbenefits = _applicationStore.Properties.ContainsKey("BENEFIT_NAME") ? _applicationStore.Properties["BENEFIT_NAME"].ToString() : "";
            BackgroundImage.Source = selectedbenefits == "HasSilverAndFit" ? "Onboard_ResourceLibrary_bg_SF.png" : "Onboard_ResourceLibrary_bg.png";

        }

        public void OnPanUpdate(object sender, PanUpdatedEventArgs e)
        {
            if (e.StatusType == GestureStatus.Started)
            {
                // This latch allows one navigation per gesture: it is cleared when a pan starts
                // and set once a threshold is crossed. E.g. TotalX -25 calls NextPage once, and
                // later Running updates are ignored until the next pan; TotalX 25 goes to
                // PrevPage.
                _panHandled = false;
            }

            if (e.StatusType == GestureStatus.Running && !_panHandled)
            {
                var viewModel = BindingContext as ViewModels.OnBoardResourceLibraryPageViewModel;
                if (viewModel != null)
                {

                    if (e.TotalX < -xOffset)
                    {
                        _panHandled = true;
                        viewModel.OnNextPage(OnBoardPages.PageId.NextPage);
                    }

                    if (e.TotalX > xOffset)
                    {
                        _panHandled = true;
                        viewModel.OnNextPage(OnBoardPages.PageId.PrevPage);
                    }
                }
            }
        }

        void AdjustBottonPaddings()
        {
            var deviceInfo = _deviceInfoService.GetDeviceInfo();
            if (deviceInfo.ModelName.Contains("iPhone11") || deviceInfo.MachineName.Contains("iPhone X"))
            {
                // The top margin reuses xOffset, giving 20 on top and 30 at the bottom.
                NavigationSection.Margin = new Thickness(0, xOffset, 0, 30);
            }
        }
        const double xOffset = 20;

    }
}
