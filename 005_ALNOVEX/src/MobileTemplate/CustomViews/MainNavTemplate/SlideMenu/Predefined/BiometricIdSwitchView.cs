/*
 * Shows a labelled switch for biometric sign-in. It starts from the account's saved setting and is
 * hidden on devices whose biometric type is None. When the user turns it on, the view asks the
 * fingerprint plugin to authenticate with a Face ID or Touch ID prompt and flips the switch back
 * if that fails. Every change that stands is published as an event. The _resetting flag keeps the
 * flip-back itself from being treated as a user change.
 */
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using ALNOVEX.Mobile.Common.Services.Models.Enums;
using ALNOVEX.Mobile.Common.Services.Models.Events;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.MobileTemplate.Resources;
using ALNOVEX.MobileTemplate.CustomViews.SlideMenu;
using ALNOVEX.MobileTemplate.Models;
using Plugin.Fingerprint.Abstractions;
using Prism.Events;
using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.CustomViews.MainNavTemplate.SlideMenu.Predefined
{
    /// <summary>
    /// Slide-menu switch for biometric sign-in, with the same rule as the slide menu page:
    /// turning it on needs a successful biometric check, turning it off does not. Each accepted
    /// change is published as BiometricIdSettingEvent.
    /// </summary>
    public class BiometricIdSwitchView : NavItemView
    {
        private readonly IFingerprint _fingerprint;
        private readonly IEventAggregator _eventAggregator;
        private readonly DeviceInfo _deviceInfo;
        private readonly Switch _switch;
        /// <summary>
        /// Set while the view itself flips the switch back, so that Toggled is ignored.
        /// </summary>
        private bool _resetting;

        public BiometricIdSwitchView(NavItemPredefined navItem, IFingerprint fingerprint, IEventAggregator eventAggregator,
                                     IDeviceInfoService deviceInfoService, IAccountContext accountContext)
        {
            _fingerprint = fingerprint;
            _eventAggregator = eventAggregator;
            // The device info is read once, at construction. Its biometric type drives both the
            // visibility and the prompt text.
            _deviceInfo = deviceInfoService.GetDeviceInfo();
            NavItemTitle = navItem.Title;

            var label = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
            label.SetBinding(Label.TextProperty, new Binding(nameof(NavItemTitle), source: this));
            // A null account context and a false setting both start the switch off.
            _switch = new Switch { IsToggled = accountContext?.BiometricIdEnabled == true, VerticalOptions = LayoutOptions.Center };
            _switch.Toggled += OnToggled;
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(17, 10), Children = { label, _switch } };
            IsVisible = _deviceInfo.BiometricIdType != EnumBiometricIdType.None;
        }

        private async void OnToggled(object sender, ToggledEventArgs e)
        {
            if (_resetting)
            {
                // Setting IsToggled in code raises Toggled again. This branch swallows that reset,
                // so nothing is published, and clears the flag so the next user toggle is handled
                // normally.
                _resetting = false;
                return;
            }

            if (e.Value)
            {
                var title = _deviceInfo.BiometricIdType == EnumBiometricIdType.FaceId
                    ? AppResources.SlideMenuPage_alert_biometricid_confirmation_faceid
                    : AppResources.SlideMenuPage_alert_biometricid_confirmation_touchid;
                // AllowAlternativeAuthentication = false asks the plugin not to offer the device
                // passcode in place of the biometric check.
                var result = await _fingerprint.AuthenticateAsync(new AuthenticationRequestConfiguration(title, "Authentication")
                {
                    AllowAlternativeAuthentication = false,
                    FallbackTitle = string.Empty
                });
                if (!result.Authenticated)
                {
                    _resetting = true;
                    _switch.IsToggled = false;
                    return;
                }
            }

            _eventAggregator.GetEvent<BiometricIdSettingEvent>().Publish(new BiometricIdSettingEventArgs { isBiometricIdEnabled = e.Value });
        }
    }
}
