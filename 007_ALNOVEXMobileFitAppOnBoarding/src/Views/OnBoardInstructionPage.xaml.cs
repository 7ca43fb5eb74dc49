/*
 * Code-behind for the instruction onboarding page. Construction builds the XAML, keeps the
 * injected services, and applies the iPhone navigation margin. It shrinks the next button when the
 * Android screen height in dp is below the stored threshold, then adds the platform stylesheet
 * from this page's assembly. OnPanUpdate turns a finished horizontal swipe into a navigation
 * request on OnBoardInstructionPageViewModel.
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
    public partial class OnBoardInstructionPage : ContentPage
    {
        /// <summary>
        /// A completed pan must travel more than this many units to count; the same number is the
        /// top margin in AdjustBottonPaddings.
        /// </summary>
        private const double xOffset = 20;

        private IDeviceInfoService _deviceInfoService { get; }
        private IApplicationStore _applicationStore { get; set; }
        private IDisplayInfo _displayInfo { get; set; }

        public OnBoardInstructionPage(IDeviceInfoService deviceInfoService, IApplicationStore applicationStore, IDisplayInfo displayInfo)
        {
            InitializeComponent();
            _deviceInfoService = deviceInfoService;
            _applicationStore = applicationStore;
            _displayInfo = displayInfo;
            // Placed after the service fields are set, since it calls
            // _deviceInfoService.GetDeviceInfo.
            AdjustBottonPaddings();
            var resource = Device.RuntimePlatform.Equals(Device.Android);
            if(resource)
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
                // The pixel height is converted to dp first so it can be compared with the
                // LOW_DENSITY_SCREENS value, which Convert.ToInt32 turns into an integer.
                if (_displayInfo.ConvertPxToDp(mainDisplayInfo.Height) < Convert.ToInt32(_applicationStore.Properties["LOW_DENSITY_SCREENS"]))
                {
                    nextButton.HeightRequest = 35;
                }
            }
            
            string resourceRef = "ALNOVEX.Mobile.FitApp.OnBoarding.Style.";
            resourceRef += resource ? "Android_Style.css" : "iOS_Style.css";
            // Android receives Android_Style.css; iOS and any other platform receive
            // iOS_Style.css.
            this.Resources.Add(StyleSheet.FromAssemblyResource(typeof(OnBoardInstructionPage).GetTypeInfo().Assembly, resourceRef));
        }

        /// <summary>
        /// Leftward drags beyond -20 request NextPage and rightward drags beyond 20 request
        /// PrevPage. A drag of exactly 20 either way, or any pan not yet completed, changes
        /// nothing.
        /// </summary>
        public void OnPanUpdate(object sender, PanUpdatedEventArgs e)
        {
            if (e.StatusType == GestureStatus.Completed)
            {
                var viewModel = BindingContext as OnBoardInstructionPageViewModel;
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
            // Either the model or machine name matching its substring applies the 20 top, 30
            // bottom margin.
            if (info.ModelName.Contains("iPhone11") || info.MachineName.Contains("iPhone X"))
            {
                NavigationSection.Margin = new Thickness(0, xOffset, 0, 30);
            }
        }
    }
}
