/*
 * Code-behind for a login page. The constructor loads a per-platform embedded stylesheet and
 * shrinks the buttons on short Android screens. Return keys move focus from username to password,
 * and Return in the password field publishes a login event through the Prism event aggregator.
 * While the page is shown it holds one subscription to a focus-password event, tracked by a token
 * that the lifecycle overrides add and remove. Link presses dim an underline view next to the
 * pressed button.
 */
using ALNOVEX.MobileIdentity.Models.Events;
using ALNOVEX.Shell.Helpers;
using System;
using System.Reflection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Prism.AppModel;
using Prism.Events;

namespace ALNOVEX.Shell.Views
{   
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Framework Rules", "CA1001:Missing Event Unsubscription", Justification = "ContentPage is already disposed")]
    public partial class FitnessLoginPage : ContentPage
    {
        /// <summary>
        /// Null while no focus subscription is held, and Unsubscribe is then called with null.
        /// </summary>
        private SubscriptionToken focusPasswordEventSubscriptionToken;
        private readonly IApplicationStore _applicationStore;
        private IEventAggregator _eventAggregator { get; }
        private IDeviceInfoService _deviceInfoService { get; }
        private IDeviceDisplay _deviceDisplay { get; set; }

        public FitnessLoginPage(IEventAggregator eventAggregator, IDeviceInfoService deviceInfoService, 
                                IDeviceDisplay deviceDisplay, IApplicationStore applicatioStore)
        {
            _eventAggregator = eventAggregator;
            _deviceInfoService = deviceInfoService;
            _deviceDisplay = deviceDisplay;
            _applicationStore = applicatioStore;

            // Must run before the button fields below are used, since it builds the XAML controls
            // they refer to.
            InitializeComponent();
            var isAndroid = Device.RuntimePlatform.Equals(Device.Android);
            var cssString = "ALNOVEX.Shell.Resources.Style.";
            cssString += isAndroid ? "Android_Style.css" : "iOS_Style.css";

            // The stylesheet comes from an embedded resource named by the namespace prefix plus
            // the platform file, e.g. "ALNOVEX.Shell.Resources.Style.iOS_Style.css".
            Resources.Add(StyleSheet.FromAssemblyResource(typeof(FitnessLoginPage).GetTypeInfo().Assembly, cssString));

            // Keeps content inside the iOS safe area. Other platforms ignore this setting.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            if (isAndroid)
            {
                DisplayInfo info = DeviceDisplay.MainDisplayInfo;
                // The screen height is converted from pixels to dp and compared with a threshold
                // read from the application store under "LOW_DENSITY_SCREENS". Screens below that
                // threshold get 35-high buttons with 14-point text instead of the XAML sizes.
                if (_deviceDisplay.convertPxToDp(info.Height) < Convert.ToInt32(_applicationStore.Properties["LOW_DENSITY_SCREENS"]))
                {
                    loginButton.HeightRequest = 35f;
                    loginButton.FontSize = 14f;

                    registerButton.HeightRequest = 35f;
                    registerButton.FontSize = 14f;
                }
            }
        }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);

            // The subscription runs on the UI thread, so Focus is called where controls can be
            // touched. It keeps a strong reference to the subscriber. The token is kept so
            // OnChildRemoved can remove it; the previous one is removed first, so only one stays.
            _eventAggregator.GetEvent<FocusPasswordEntryEvent>().Unsubscribe(focusPasswordEventSubscriptionToken);
            focusPasswordEventSubscriptionToken = _eventAggregator.GetEvent<FocusPasswordEntryEvent>().Subscribe(FocusPasswordEntry, ThreadOption.UIThread, true);
        }

        protected override void OnChildRemoved(Element child)
        {
            base.OnChildRemoved(child);

            // Only the subscription is dropped here. The token keeps its value.
            _eventAggregator.GetEvent<FocusPasswordEntryEvent>().Unsubscribe(focusPasswordEventSubscriptionToken);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Subscribes only when no token is held. OnDisappearing clears the token, so each
            // reappearance subscribes again without adding a duplicate.
            if (focusPasswordEventSubscriptionToken == null)
            {
                focusPasswordEventSubscriptionToken = _eventAggregator.GetEvent<FocusPasswordEntryEvent>().Subscribe(FocusPasswordEntry, ThreadOption.UIThread, true);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _eventAggregator.GetEvent<FocusPasswordEntryEvent>().Unsubscribe(focusPasswordEventSubscriptionToken);
            focusPasswordEventSubscriptionToken = null;
        }

        /// <summary>
        /// The event arguments are ignored. Any publish of the event only moves focus to the
        /// password field.
        /// </summary>
        protected void FocusPasswordEntry(FocusPasswordEntryEventArgs args)
        {
            PasswordEntry.Focus();
        }

        /// <summary>
        /// Return in the password field publishes an empty login request. Whatever subscribes to
        /// PerformLoginEvent does the actual login.
        /// </summary>
        private void PasswordEntry_Completed(object sender, EventArgs e)
        {
            _eventAggregator.GetEvent<PerformLoginEvent>().Publish(new PerformLoginEventArgs());
        }

        /// <summary>
        /// Event-signature handler that moves focus to the username field. Its sender and arguments
        /// are not read.
        /// </summary>
        void FocusUsernameEntry(object sender, EventArgs e)
        {
            UsernameEntry.Focus();
        }

        void FocusPwEntry(object sender, EventArgs e)
        {
            PasswordEntry.Focus();
        }

        /// <summary>
        /// Return in the username field moves on to the password field.
        /// </summary>
        void UsernameEntry_Completed(object sender, EventArgs e)
        {
            PasswordEntry.Focus();
        }

        /// <summary>
        /// Expects the button to sit in a StackLayout whose second child is a BoxView. Any other
        /// layout makes a cast yield null and throws. Pressing dims the BoxView to 0.1.
        /// </summary>
        void Link_Pressed(object sender, EventArgs e)
        {
            (((sender as Button).Parent as StackLayout).Children[1] as BoxView).Opacity = 0.1;
        }

        /// <summary>
        /// Release sets the same BoxView back to 0.5 opacity.
        /// </summary>
        void Link_Released(object sender, EventArgs e)
        {
            (((sender as Button).Parent as StackLayout).Children[1] as BoxView).Opacity = .5;
        }
    }
}
