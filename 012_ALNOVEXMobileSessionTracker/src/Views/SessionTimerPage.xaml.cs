/*
 * Page shown while a session runs. Its constructor subscribes to SessionCompletedEvent through the
 * Prism event aggregator, and the subscription is removed when the page disappears. Each
 * completion shows and plays a confetti animation and hides it again five seconds later.
 * OnAppearing also hides it. Devices whose model name contains "iPhone X" or "iPhone11" get a
 * larger bottom margin on the end button.
 */
using System;
using System.Reflection;
using Prism.Events;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracker.Models.Events;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.SessionTracker.Views
{
    public partial class SessionTimerPage : ContentPage
    {
        private readonly IEventAggregator _eventAggregator;
        private IDeviceInfoService _deviceInfoService { get; }

        public SessionTimerPage(IEventAggregator eventAggregator, IDeviceInfoService deviceInfoService)
        {
            _eventAggregator = eventAggregator;
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
            _deviceInfoService = deviceInfoService;
            // InitializeComponent creates EndWorkoutBtn, and the line above sets the service. Both
            // must happen before this call, or it dereferences null.
            AdjustBottonPaddings();

            _eventAggregator.GetEvent<SessionCompletedEvent>().Subscribe(OnSessionCompleted);
            var style_sheet = "ALNOVEX.Mobile.SessionTracker.Style.";
            bool IsAndroid = Device.RuntimePlatform.Equals("Android");

            style_sheet += IsAndroid ? "Android_Style.css" : "iOS_Style.css";
            // The resource name must match the embedded file exactly, for example
            // "ALNOVEX.Mobile.SessionTracker.Style.iOS_Style.css"; any platform other than Android
            // gets the iOS sheet.
            Resources.Add(StyleSheet.FromAssemblyResource(typeof(SessionHomePage).GetTypeInfo().Assembly, style_sheet));
        }

        void AdjustBottonPaddings()
        {
            var deviceInfo = _deviceInfoService.GetDeviceInfo();
            if (deviceInfo.ModelName.Contains("iPhone X") || deviceInfo.ModelName.Contains("iPhone11"))
            {
                // Thickness order is left, top, right, bottom, so the button sits 80 units above
                // the bottom edge.
                EndWorkoutBtn.Margin = new Thickness(30, 0, 30, 80);
            }
        }

        protected override void OnAppearing()
        {
            confettiAnimation.IsVisible = false;
        }

        protected override void OnDisappearing()
        {
            // Removes the handler added in the constructor, so completions published after this
            // point no longer show the confetti.
            _eventAggregator.GetEvent<SessionCompletedEvent>().Unsubscribe(OnSessionCompleted);
        }

        private void OnSessionCompleted()
        {
            confettiAnimation.IsVisible = true;
            // We need to start the animation
            confettiAnimation.Play();
            // Returning false stops the timer after its first tick, so the animation is hidden
            // exactly once, five seconds after it starts.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                confettiAnimation.IsVisible = false;
                return false;
            });
        }
    }
}
