/*
 * Code-behind for the notifications onboarding page. The constructor builds the XAML view, stores
 * the injected services, and moves the navigation bar on matching iPhone models. On Android
 * screens shorter than a stored threshold it shrinks three buttons, then loads a platform-specific
 * embedded stylesheet. After construction, a completed horizontal pan becomes a next-page or
 * previous-page request on the bound view model.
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
    public partial class EnableNotificationsPage : ContentPage
    {
        /// <summary>
        /// Minimum horizontal drag in OnPanUpdate that counts as a swipe, also reused as the top
        /// margin in AdjustBottonPaddings.
        /// </summary>
        private const double xOffset = 20;

        private IDeviceInfoService _deviceInfoService { get; }
        private IApplicationStore _applicationStore { get; set; }
        private IDisplayInfo _displayInfo { get; set; }

        public EnableNotificationsPage(IDeviceInfoService deviceInfoService, IApplicationStore applicationStore, IDisplayInfo displayInfo)
        {
            InitializeComponent();
            _deviceInfoService = deviceInfoService;
            _applicationStore = applicationStore;
            _displayInfo = displayInfo;
            // Runs after InitializeComponent and after the services are stored, because it touches
            // NavigationSection and reads _deviceInfoService.
            AdjustBottonPaddings();
            var resource = Device.RuntimePlatform.Equals(Device.Android);
            if (resource)
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                // The display height in pixels is converted to dp and compared with the
                // LOW_DENSITY_SCREENS value from the application store. This key is read without a
                // ContainsKey check. For example, a converted height of 640 against a stored 700
                // gives 640 < 700, so all three buttons drop to 35.
                if (_displayInfo.ConvertPxToDp(mainDisplayInfo.Height) < Convert.ToInt32(_applicationStore.Properties["LOW_DENSITY_SCREENS"]))
                {
                    nextButton.HeightRequest = 35;
                    skipButton.HeightRequest = 35;
                    notificationButton.HeightRequest = 35;
                }
            }
            // The embedded resource name is this prefix plus Android_Style.css on Android, or
            // iOS_Style.css on every other platform, loaded from the assembly holding
            // OnBoardLocationInfoPage.
            string resourceRef = "ALNOVEX.Mobile.FitApp.OnBoarding.Style.";
            resourceRef += resource ? "Android_Style.css" : "iOS_Style.css";
            this.Resources.Add(StyleSheet.FromAssemblyResource(typeof(OnBoardLocationInfoPage).GetTypeInfo().Assembly, resourceRef));
        }

        /// <summary>
        /// Acts only when the gesture completes and BindingContext is an
        /// EnableNotificationsPageViewModel. TotalX -35 requests NextPage, +35 requests PrevPage,
        /// and anything from -20 to 20 does nothing.
        /// </summary>
        public void OnPanUpdate(object sender, PanUpdatedEventArgs e)
        {
            if (e.StatusType == GestureStatus.Completed)
            {
                var viewModel = BindingContext as EnableNotificationsPageViewModel;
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
            // A substring match on either name is enough, so any model string containing
            // "iPhone11" qualifies; the margin becomes top 20, bottom 30.
            if (info.ModelName.Contains("iPhone11") || info.MachineName.Contains("iPhone X"))
            {
                NavigationSection.Margin = new Thickness(0, xOffset, 0, 30);
            }
        }
    }
}
