/*
 * Code-behind for the first onboarding page. It loads the platform style sheet, shrinks the next
 * button on short Android screens and adds margin on matched iPhone models. It also turns a
 * leftward swipe into navigation to the next page through OnBoardWelcomePageViewModel.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using ALNOVEX.Mobile.FitApp.OnBoarding.ViewModels;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using Prism.AppModel;
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.Views
{
    public partial class OnBoardWelcomePage : ContentPage
    {
        private IDeviceInfoService _deviceInfoService { get; }
        private IApplicationStore _applicationStore { get; set; }
        private IDisplayInfo _displayInfo { get; set; }

        public OnBoardWelcomePage(IDeviceInfoService deviceInfoService, IApplicationStore applicationStore, IDisplayInfo displayInfo)
        {
            InitializeComponent();
            _deviceInfoService = deviceInfoService;
            _applicationStore = applicationStore;
            _displayInfo = displayInfo;
            AdjustBottonPaddings();
            if (Device.RuntimePlatform.Equals("Android"))
            {
                var displayInfo1 = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo;

                // A height in dp below LOW_DENSITY_SCREENS gives a 35-unit button; a missing key
                // throws.
                if (_displayInfo.ConvertPxToDp(displayInfo1.Height) < Convert.ToInt32(_applicationStore.Properties["LOW_DENSITY_SCREENS"]))
                {
                    nextButton.HeightRequest = 35;
                }
            }

            var platformStylePath = "ALNOVEX.Mobile.FitApp.OnBoarding.Style.";
            platformStylePath += Device.RuntimePlatform.Equals("Android") ? "Android_Style.css" : "iOS_Style.css";
            Resources.Add(StyleSheet.FromAssemblyResource(typeof(OnBoardWelcomePage).GetTypeInfo().Assembly, platformStylePath));
        }

        public void OnPanUpdate(object sender, PanUpdatedEventArgs e)
        {
            // Only leftward drags beyond xOffset navigate, and rightward drags do nothing. The
            // check runs on every Running update, with no per-gesture latch.
            if (e.StatusType == GestureStatus.Running)
            {
                OnBoardWelcomePageViewModel viewModel = BindingContext as ViewModels.OnBoardWelcomePageViewModel;
                if (viewModel != null)
                {
                    if (e.TotalX < -xOffset)
                    {
                        viewModel.OnNextPage(OnBoardPages.PageId.NextPage);
                    }

                }
            }
        }
        void AdjustBottonPaddings()
        {
            var deviceInfo = _deviceInfoService.GetDeviceInfo();
            // Matches on substrings of the model and machine names, e.g. any model name containing
            // iPhone11; other devices keep the margin set in XAML.
            if (deviceInfo.ModelName.Contains("iPhone11") || deviceInfo.MachineName.Contains("iPhone X"))
            {
                NavigationSection.Margin = new Thickness(0, xOffset, 0, 30);
            }
        }
        /// <summary>
        /// Serves both as the swipe threshold in device-independent units and as the top margin.
        /// </summary>
        const double xOffset = 20;

    }
}
