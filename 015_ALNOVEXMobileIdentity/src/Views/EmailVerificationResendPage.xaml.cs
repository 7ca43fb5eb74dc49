/*
 * Builds a page that slides in from the right and shows a toast on network errors while it is
 * visible. The constructor stores the injected services, loads the XAML and then resizes header
 * rows on notched or simulated iOS devices. OnAppearing subscribes NoInternetHandler to the event
 * aggregator's NetworkErrorEvent and keeps the token. OnDisappearing uses that token to
 * unsubscribe.
 */
using System;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Events;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Shared;
using FormsControls.Base;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.MobileIdentity.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailVerificationResendPage : ContentPage, IAnimationPage
    {
        readonly IDeviceInfoService _deviceInfoService;
        IEventAggregator _eventAggregator;
        public IIdentityModuleConfig _identityModuleConfig { get; set; }
        readonly IToastMessage _toastMessage;
        /// <summary>
        /// Set by the subscribe in OnAppearing and handed back to Unsubscribe in OnDisappearing, so
        /// a page that is shown again gets a fresh subscription.
        /// </summary>
        protected SubscriptionToken _networkErrorEventToken { get; set; }

        public IPageAnimation PageAnimation
        {
            // The getter creates a new animation object on every read.
            get { return new SlidePageAnimation
            {
                Subtype = AnimationSubtype.FromRight,
                Duration = AnimationDuration.Normal
            };}
        }

        public EmailVerificationResendPage(IEventAggregator eventAggregator, IDeviceInfoService deviceInfoService, IIdentityModuleConfig identityModuleConfig, IToastMessage toastMessage)
        {
            _deviceInfoService = deviceInfoService;
            _eventAggregator = eventAggregator;
            _identityModuleConfig = identityModuleConfig;
            _toastMessage = toastMessage;
            // Must run before AdjustHeaderHeights, because the grid it looks up by name only
            // exists once the XAML is loaded.
            InitializeComponent();
            AdjustHeaderHeights();
        }

        public void OnAnimationStarted(bool isPopAnimation) { }
        

        public void OnAnimationFinished(bool isPopAnimation) { }

        protected async override void OnAppearing()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // Resets the scroll position to the top without animation each time the page
                // appears on Android; the network subscription waits until this finishes.
                await this.FindByName<ScrollView>("emailVerificationScrollview").ScrollToAsync(0, 0, false);
            }
            _networkErrorEventToken = _eventAggregator.GetEvent<NetworkErrorEvent>().Subscribe(NoInternetHandler);

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            _eventAggregator.GetEvent<NetworkErrorEvent>().Unsubscribe(_networkErrorEventToken);
            base.OnDisappearing();
        }

        void AdjustHeaderHeights()
        {
            var grid = this.FindByName<Grid>("verifyEmailGrid");
            if (Device.RuntimePlatform == Device.iOS)
            {
                var deviceInfo = _deviceInfoService.GetDeviceInfo();
                if (DeviceInfoEx.IsPhoneWithNotch(deviceInfo) || deviceInfo.isSimulator)
                {
                    // Requires the grid to have at least five row definitions, or the index into
                    // RowDefinitions throws.
                    grid.RowDefinitions[0].Height = 44;
                    grid.RowDefinitions[4].Height = 15;
                }
            }
        }

        public void NoInternetHandler(NetworkErrorEventArgs args)
        {
            var message = _identityModuleConfig.MobileIdentityAppResources.No_Internet_Toast_Message;
            // Falls back to a fixed English message when the configured resource is null, empty or
            // only whitespace.
            _toastMessage.DisplayToast(string.IsNullOrWhiteSpace(message) ? "No Internet Connection." : message);
        }
    }
}
