/*
 * Drives a forced password-change screen with three custom input fields: the current password, a
 * new password and its confirmation. The constructor takes the entry inside each field, binds its
 * text to CurrentPassword, Password and ConfirmPassword on the binding context, and attaches
 * validation, focus and scroll handlers. Typing a new password updates the confirmation
 * validator's reference value and revalidates the confirmation field. Pressing Go in the
 * confirmation entry validates all three fields and then runs the update button's command. A
 * network-error subscription opened in OnAppearing and closed in OnDisappearing shows a toast
 * while the page is visible.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Views.CustomEntryView;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Resources;
using ALNOVEX.MobileIdentity.Shared;
using ALNOVEX.MobileIdentity.Validation;
using FormsControls.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.MobileIdentity.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnforcePasswordPage : ContentPage, IAnimationPage
    {
        private IDeviceInfoService _deviceInfoService { get; }
        private Prism.Events.IEventAggregator _eventAggregator { get; set; }
        /// <summary>
        /// Inner entry of PasswordInputField, taken in the constructor.
        /// </summary>
        private CustomEntry _pw { get; set; }
        /// <summary>
        /// Inner entry of ConfirmPasswordInputField.
        /// </summary>
        private CustomEntry _confirmpw { get; set; }
        /// <summary>
        /// Inner entry of CurrentPasswordInputField, obtained through PasswordEntry() rather than
        /// Entry().
        /// </summary>
        private CustomEntry _crPw { get; set; }

        public IIdentityModuleConfig _identityModuleConfig { get; set; }
        private IToastMessage _toastMessage { get; }
        /// <summary>
        /// Holds the token from OnAppearing so that OnDisappearing removes exactly that
        /// subscription.
        /// </summary>
        protected Prism.Events.SubscriptionToken _networkErrorEventToken { get; set; }

        /// <summary>
        /// Returns a new animation object on every read, sliding the page in from the bottom.
        /// </summary>
        public IPageAnimation PageAnimation
        {
            get
            {
                return new SlidePageAnimation
                {
                    Subtype = AnimationSubtype.FromBottom,
                    Duration = AnimationDuration.Normal
                };
            }
        }

        public EnforcePasswordPage(Prism.Events.IEventAggregator eventAggregator,
            IDeviceInfoService deviceInfoService, IIdentityModuleConfig identityModuleConfig, IToastMessage toastMessage)
        {
            _deviceInfoService = deviceInfoService;
            _eventAggregator = eventAggregator;
            this._identityModuleConfig = identityModuleConfig;
            _toastMessage = toastMessage;

            // The named XAML elements used below are only assigned once InitializeComponent has
            // run, so it must come before AdjustHeaderHeights and the field setup.
            InitializeComponent();

            //For notch version, adjusting the nav status bar relative to header
            AdjustHeaderHeights();
            _crPw = CurrentPasswordInputField.PasswordEntry();
            _crPw.ReturnType = ReturnType.Next;

            CurrentPasswordInputField.EntryIsPassword = true;
            CurrentPasswordInputField.PasswordUpdated += CurrentPasswordInputField_PasswordUpdated;
            // Maps the current-password status to its error text. The valid, changed and
            // noInternet statuses show no text; noInternet is reported by a toast in
            // CurrentPasswordInputField_PasswordUpdated instead.
            CurrentPasswordInputField.errorDics = new System.Collections.Generic.Dictionary<EnumPasswordFieldStatus, string>
            {
                { EnumPasswordFieldStatus.incorrect, AppResources.ChangePassword_password_incorrect},
                { EnumPasswordFieldStatus.blank, _identityModuleConfig.CustomTextService.PasswordBlankErrorMessage},
                { EnumPasswordFieldStatus.valid, string.Empty},
                { EnumPasswordFieldStatus.changed, string.Empty},
                { EnumPasswordFieldStatus.noInternet, string.Empty}
            };

            PasswordInputField.EntryIsPassword = true;
            PasswordInputField.GetErrorMessage = GetPasswordErrorMessage;
            _pw = PasswordInputField.Entry();
            _pw.ReturnType = ReturnType.Next;
            _pw.Completed += _pw_Completed;

            // Both handlers fire on the same event in subscription order. The confirmation
            // validator receives the new password first, so the revalidation that follows compares
            // against the latest text.
            _pw.TextChanged += PwEntry_TextChanged;
            _pw.TextChanged += ReConfirmPwEntry_TextChanged;

            ConfirmPasswordInputField.EntryIsPassword = true;
            ConfirmPasswordInputField.GetErrorMessage = GetPasswordErrorMessage;
            _confirmpw = ConfirmPasswordInputField.Entry();
            _confirmpw.ReturnType = ReturnType.Go;
            _confirmpw.Completed += _confirm_Completed;

            _confirmpw.TextChanged += ConfirmPwEntry_TextChanged;
            _confirmpw.Focused += _confirmpw_Focused;
            _confirmpw.Unfocused += _confirmpw_Unfocused;

            // These string paths are resolved against the page's BindingContext, not against the
            // entries themselves.
            _crPw.SetBinding(Entry.TextProperty, "CurrentPassword");
            _pw.SetBinding(Entry.TextProperty, "Password");
            _confirmpw.SetBinding(Entry.TextProperty, "ConfirmPassword");

            UpdateButton.Pressed += NextButton_Pressed;
        }
        private void AdjustHeaderHeights()
        {
            //For notch version, adjusting the nav status bar relative to header
            Grid login = this.FindByName<Grid>("enforcePasswordGrid");
            // Runs only on iOS. On a notched phone or the simulator, row 0 becomes 44 absolute
            // units and row 4 becomes 15 through the implicit double-to-GridLength conversion.
            // Every other device keeps the heights from XAML. The grid must have at least five
            // rows.
            if (Device.RuntimePlatform == Device.iOS)
            {
                var deviceInfo = _deviceInfoService.GetDeviceInfo();
                if (deviceInfo.IsPhoneWithNotch() || deviceInfo.isSimulator)
                {
                    login.RowDefinitions[0].Height = new GridLength(44, GridUnitType.Absolute); //For notch version, adjert status bar height = 44 ;
                    login.RowDefinitions[4].Height = 15;
                }
            }
        }

        /// <summary>
        /// Runs whenever the current-password field reports an update. After the optional
        /// no-internet toast, it always clears both new-password fields and then scrolls the title
        /// into view on the main thread.
        /// </summary>
        private void CurrentPasswordInputField_PasswordUpdated(object sender, EventArgs e)
        {
            if (CurrentPasswordInputField.PasswordStatus.Equals(EnumPasswordFieldStatus.noInternet))
            {
                NetworkErrorEventHandler(new Mobile.Events.NetworkErrorEventArgs());
            }
            PasswordInputField.Reset();
            ConfirmPasswordInputField.Reset();

            Device.BeginInvokeOnMainThread(async () =>
            {
                await PasswordScrollview.ScrollToAsync(Title, ScrollToPosition.MakeVisible, true);
            });
        }

        private void _crPw_Completed(object sender, EventArgs e)
        {
            _pw.Focus();
        }

        /// <summary>
        /// Turns a validator error code into configured text, for example "NotMatch" gives
        /// ConfirmPasswordInvalidErrorMessage. Any code it does not recognise yields an empty
        /// string.
        /// </summary>
        string GetPasswordErrorMessage(string errorCode)
        {
            if (errorCode == "Empty")
            {
                return _identityModuleConfig.CustomTextService.PasswordBlankErrorMessage;
            }
            else if (errorCode == "WrongFormat")
            {
                return _identityModuleConfig.CustomTextService.PasswordInvalidErrorMessage;
            }
            else if (errorCode == "NotMatch")
            {
                return _identityModuleConfig.CustomTextService.ConfirmPasswordInvalidErrorMessage;
            }
            else
            {
                return string.Empty;
            }
        }

        private void PwEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Does nothing unless the confirmation field's validator is a
            // ConfirmPasswordValidator. If EntryText is not a string, the reference password
            // becomes null.
            if (ConfirmPasswordInputField.EntryValidator is ConfirmPasswordValidator Validator)
            {
                Validator.Password = PasswordInputField.EntryText as string;
            }
        }

        private void _pw_Completed(object sender, EventArgs e)
        {
            _confirmpw.Focus();
        }

        private async void ReConfirmPwEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Skips revalidation while the password field reports it is resetting, such as during
            // the Reset calls in CurrentPasswordInputField_PasswordUpdated.
            if (PasswordInputField.IsReseting == false)
            {
                await ConfirmPasswordInputField.ValidateAsync();
            }
        }

        private async void ConfirmPwEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // On Android only, the confirmation field is re-centred after every keystroke.
            if(Device.RuntimePlatform == Device.Android)
            {
                await PasswordScrollview.ScrollToAsync(ConfirmPasswordInputField, ScrollToPosition.Center, true);
            }
        }

        private async void _confirmpw_Unfocused(object sender, FocusEventArgs e)
        {
            // When the confirmation entry loses focus, the view returns to the title at the top.
            // When it gains focus, the view centres on the field.
            await PasswordScrollview.ScrollToAsync(Title, ScrollToPosition.Start, true);
        }

        private async void _confirmpw_Focused(object sender, FocusEventArgs e)
        {
            await PasswordScrollview.ScrollToAsync(ConfirmPasswordInputField, ScrollToPosition.Center, true);
        }

        private async void _confirm_Completed(object sender, EventArgs e)
        {
            // Validation is awaited before the command runs, but the command runs whether or not
            // the fields turned out valid.
            await Validate();
            UpdateButton.Command.Execute(null);

        }

        private async void NextButton_Pressed(object sender, EventArgs e)
        {
            await Validate();

        }

        /// <summary>
        /// Validates the new password, then the confirmation. The current password is only checked
        /// again if it is not already marked valid. An empty value gets the blank message without a
        /// remote check, and a non-empty value is validated and marked valid only when its status
        /// comes back valid.
        /// </summary>
        private async Task Validate()
        {
            await PasswordInputField.ValidateAsync();
            await ConfirmPasswordInputField.ValidateAsync();
            if ((bool)CurrentPasswordInputField.IsValidEntry == false)
            {
                if (string.IsNullOrEmpty(_crPw.Text))
                {
                    CurrentPasswordInputField.ErrorMessage = _identityModuleConfig.CustomTextService.PasswordBlankErrorMessage;
                    CurrentPasswordInputField.ToggleError(false);
                }
                else
                {
                    await CurrentPasswordInputField.ValidateAsync(); //validate now before submission
                    if (CurrentPasswordInputField.PasswordStatus.Equals(EnumPasswordFieldStatus.valid))
                    {
                        CurrentPasswordInputField.IsValidEntry = true;
                    }
                }
            }

        }

        protected override async void OnAppearing()
        {
            // On Android the scroll position is reset to the top without animation before the
            // first field takes focus.
            if (Device.RuntimePlatform == Device.Android)
            {
                await PasswordScrollview.ScrollToAsync(0, 0, false);
            }

            // A new subscription is made on every appearance and paired with the Unsubscribe in
            // OnDisappearing, so handlers do not build up.
            _networkErrorEventToken = _eventAggregator.GetEvent<Mobile.Events.NetworkErrorEvent>().Subscribe(NetworkErrorEventHandler);
            _crPw.Focus();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            _eventAggregator.GetEvent<Mobile.Events.NetworkErrorEvent>().Unsubscribe(_networkErrorEventToken);
            base.OnDisappearing();
        }

        #region Unique Android back button behaviour on this page
        protected override bool OnBackButtonPressed()
        {
            LogoutButton.Command.Execute(null);
            // Returning true consumes the hardware back press, so the page is not popped; the
            // logout command runs instead.
            return true;
        }
        #endregion

        /// <summary>
        /// Both animation callbacks are empty implementations of IAnimationPage.
        /// </summary>
        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        /// <summary>
        /// Called from the event aggregator and directly when the current-password check reports no
        /// internet. A null or whitespace configured message falls back to a fixed English text.
        /// </summary>
        public void NetworkErrorEventHandler(Mobile.Events.NetworkErrorEventArgs args)
        {
            string noInternetMessage = _identityModuleConfig.MobileIdentityAppResources.No_Internet_Toast_Message;
            _toastMessage.DisplayToast(string.IsNullOrWhiteSpace(noInternetMessage) ? "No Internet Connection." : noInternetMessage);
        }
    }
}
