/*
 * View model for the slide menu. It exposes the close and log-out commands and a biometric switch
 * whose change is confirmed by a fingerprint or face prompt before it is published.
 * InitializeAsync loads device data and the account's stored biometric setting. The toggle handler
 * then compares the switch against the last accepted state to tell a real user change from a
 * binding echo. Accepted changes are announced through BiometricIdSettingEvent rather than stored
 * here.
 */
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using ALNOVEX.Mobile.Common.Services.Models.Enums;
using ALNOVEX.Mobile.Common.Services.Models.Events;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileTemplate.CustomPages;
using ALNOVEX.MobileTemplate.Helpers;
using ALNOVEX.MobileTemplate.Template.Control.CustomImageButton;
using Plugin.Fingerprint.Abstractions;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using System.Windows.Input;
using ALNOVEX.MobileTemplate.Views;
using ALNOVEX.Mobile.MobileTemplate.Resources;

namespace ALNOVEX.MobileTemplate.ViewModels
{
    public class SlideMenuViewModel : BaseTemplateViewModel, IInitializeAsync
    {
        private INavigationService _navigationService { get; }
        private DeviceInfo _deviceInfo { get; set; }
        private IFingerprint _fingerprint { get; }
        private IAccountContext _accountContext { get; }
        private ICommand _tapOnCloseButtonCommand;
        private ICommand _logOutTappedCommand;
        private ICommand _biometricIdSwitchToggledCommand;
        /// <summary>
        /// Set when a failed prompt resets the switch, so that the next toggle call, caused by that
        /// reset, is skipped once and clears the flag.
        /// </summary>
        private bool cancelCommand;
        private string _modelName;
        private bool _showBiometricIdSwitch;
        private string _reason = "Authentication";
        private bool _isBiometricIdToggled;
        /// <summary>
        /// Last state the user confirmed or that was loaded from the account. A toggle call whose
        /// switch value equals this is treated as an echo and ignored.
        /// </summary>
        private bool previousBiometricIdToggleState;
        private EnumBiometricIdType _biometricIdType;

        public SlideMenuViewModel(IEventAggregator eventAggregator, INavigationService navigationService, DeviceInfo deviceInfo,
                                  IFingerprint fingerprint, IAccountContext accountContext) : base(eventAggregator, navigationService)
        {
            _accountContext = accountContext;
            _fingerprint = fingerprint;
            _deviceInfo = deviceInfo;
            _navigationService = navigationService;
        }

        /// <summary>
        /// Commands are created on first read and reused afterwards. Close goes back without
        /// awaiting the navigation.
        /// </summary>
        public ICommand TapOnCloseButtonCommand => _tapOnCloseButtonCommand ?? (_tapOnCloseButtonCommand = new DelegateCommand(TapOnCloseButton));

        private void TapOnCloseButton()
        {
            _navigationService.GoBackAsync();
        }

        public ICommand LogOutTappedCommand => _logOutTappedCommand ?? (_logOutTappedCommand = new DelegateCommand(DelegateContainer.LogOutCommand));

        public ICommand BiometricIdSwitchToggledCommand => _biometricIdSwitchToggledCommand ?? (_biometricIdSwitchToggledCommand = new DelegateCommand(biometricIdSwitchToggled));

        private async void biometricIdSwitchToggled()
        {
            // For example, with accepted state false, switching on gives true ≠ false, so the
            // prompt is shown. Setting the switch again to the same value returns here.
            if (cancelCommand || IsBiometricIdToggled == previousBiometricIdToggleState)
            {
                cancelCommand = false;
                return;
            }

            // Turning the switch on requires a successful prompt. The prompt text depends on the
            // device's biometric type, and alternative authentication is turned off so only
            // biometrics can confirm.
            if (IsBiometricIdToggled)
            {
                AuthenticationRequestConfiguration authenticationRequestConfiguration = null;
                switch (_deviceInfo.BiometricIdType)
                {
                    case EnumBiometricIdType.TouchId:
                        authenticationRequestConfiguration = new AuthenticationRequestConfiguration(AppResources.SlideMenuPage_alert_biometricid_confirmation_touchid, Reason)
                        {
                            AllowAlternativeAuthentication = false,
                            FallbackTitle = string.Empty
                        };
                        break;
                    case EnumBiometricIdType.FaceId:
                        authenticationRequestConfiguration = new AuthenticationRequestConfiguration(AppResources.SlideMenuPage_alert_biometricid_confirmation_faceid, Reason)
                        {
                            AllowAlternativeAuthentication = false,
                            FallbackTitle = string.Empty
                        };
                        break;
                }

                var authenticationResult = await _fingerprint.AuthenticateAsync(authenticationRequestConfiguration);
                // On success the setting is published as enabled and accepted as true. The early
                // return keeps the switch on.
                if (authenticationResult.Authenticated)
                {
                    EventAggregator.GetEvent<BiometricIdSettingEvent>().Publish(new BiometricIdSettingEventArgs()
                    {
                        isBiometricIdEnabled = true
                    });
                    previousBiometricIdToggleState = true;
                    return;
                }
                else
                {
                    // On failure the switch is forced back off below. The flag stops the Toggled
                    // call caused by that reset from acting.
                    cancelCommand = true;
                }
            }
            else
            {
                // Turning the switch off needs no prompt: the new state is accepted and published
                // as disabled at once.
                previousBiometricIdToggleState = false;
                EventAggregator.GetEvent<BiometricIdSettingEvent>().Publish(new BiometricIdSettingEventArgs()
                {
                    isBiometricIdEnabled = false
                });
            }
            // Reached after a failed prompt or after switching off. In both cases the switch ends
            // off.
            IsBiometricIdToggled = false;
        }

        public DeviceInfo DeviceInfo => _deviceInfo;

        public string ModelName
        {
            get { return _modelName; }
            set { SetProperty(ref _modelName, value); }
        }

        public bool ShowBiometricIdSwitch
        {
            get { return _showBiometricIdSwitch; }
            set { SetProperty(ref _showBiometricIdSwitch, value); }
        }

        public string Reason
        {
            get { return _reason; }
            set { SetProperty(ref _reason, value); }
        }

        public bool IsBiometricIdToggled
        {
            get { return _isBiometricIdToggled; }
            set { SetProperty(ref _isBiometricIdToggled, value); }
        }

        public EnumBiometricIdType BiometricIdType
        {
            get { return _biometricIdType; }
            set { SetProperty(ref _biometricIdType, value); }
        }

        public async Task OnNavigatingTo(NavigationParameters parameters)
        {
            cancelCommand = false;

            //Check if this device has biometric id support or not.
            var authenticationAvailable = await _fingerprint.IsAvailableAsync(false);
            // The switch is shown only when the device reports a biometric type other than None
            // and the fingerprint service says authentication is available.
            ShowBiometricIdSwitch = (_deviceInfo.BiometricIdType != EnumBiometricIdType.None) & authenticationAvailable;
            ModelName = _deviceInfo.ModelName;
            BiometricIdType = _deviceInfo.BiometricIdType;
            // Sets the accepted state first, then the property, so the switch shows it. Accepted
            // and current state start equal, so a Toggled caused by the initial binding counts as
            // an echo.
            previousBiometricIdToggleState = _accountContext.BiometricIdEnabled;
            IsBiometricIdToggled = _accountContext.BiometricIdEnabled;
        }

        /// <summary>
        /// The parameters are cast with as, so a non-NavigationParameters instance arrives as null.
        /// OnNavigatingTo does not read them.
        /// </summary>
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            await OnNavigatingTo(parameters as NavigationParameters);
        }
    }
}
