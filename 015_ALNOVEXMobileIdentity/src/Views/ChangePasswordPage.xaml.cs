/*
 * Code-behind for a change-password screen with three password input fields (current, new,
 * confirm) and a status message. The constructor pulls the inner entry out of each input field and
 * wires focus chaining, validation and scrolling handlers. It also binds the entry texts and the
 * message's visibility to the binding context properties CurrentPassword, Password,
 * ConfirmPassword and IsPwUpdated. Typing in any field hides the message unless that field is
 * resetting, while a PasswordUpdated event from the current-password field shows it and resets the
 * other two fields. The new-password text is copied into the confirm field's validator so its
 * match check compares against it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Views.CustomEntryView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Events;
using ALNOVEX.Mobile.Views.InputFieldView;
using ALNOVEX.MobileIdentity.Validation;
using FormsControls.Base;
using ALNOVEX.MobileIdentity.Models.Configuration;

namespace ALNOVEX.MobileIdentity.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage, IAnimationPage
    {
        private IDeviceInfoService _deviceInfoService { get; }
        private IEventAggregator _eventAggregator { get; set; }

        /// <summary>
        /// Builds a new slide-from-bottom, short animation on every read.
        /// </summary>
        public IPageAnimation PageAnimation
        {
            get
            {
                return new SlidePageAnimation
                {
                    Subtype = AnimationSubtype.FromBottom,
                    Duration = AnimationDuration.Short
                };
            }
        }

        /// <summary>
        /// Maps a validator error code to configured text, with "Empty" giving the blank message
        /// and "NotMatch" the confirm mismatch message; any other code, null included, yields an
        /// empty string so no error is shown.
        /// </summary>
        public string GetPasswordErrorMessage(string errorCode)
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
            return string.Empty;
        }

        private CustomEntry _pw
		{
			get;
			set;
		}
        private CustomEntry _confirmpw
        {
            get;
            set;
        }

        private CustomEntry _crPw
        {
            get;set;
        }

        public IIdentityModuleConfig _identityModuleConfig
        {
            get;
            set;
        }

        public ChangePasswordPage(IEventAggregator eventAggregator, IDeviceInfoService deviceInfoService, IIdentityModuleConfig identityModuleConfig)
        {
            _deviceInfoService = deviceInfoService;
            _eventAggregator = eventAggregator;
            _identityModuleConfig = identityModuleConfig;
            // InitializeComponent must run before AdjustHeaderHeights and the lookups below, since
            // they read named XAML elements.
            InitializeComponent();
            AdjustHeaderHeights();

            _crPw = Shared.Extensions.PasswordEntry(CurrentPasswordInputField, "InputField_Entry");
            _crPw.ReturnType = ReturnType.Next;
            _crPw.TextChanged += _crPw_TextChanged;
            CurrentPasswordInputField.PasswordUpdated += CurrentPasswordInputField_PasswordUpdated;
            // The current-password field uses a status-to-message table instead of
            // GetErrorMessage: incorrect uses the app resource text, blank uses configured text,
            // and valid and changed clear the message.
            CurrentPasswordInputField.errorDics = new Dictionary<EnumPasswordFieldStatus, string>(){
                { EnumPasswordFieldStatus.incorrect, ALNOVEX.MobileIdentity.Resources.AppResources.ChangePassword_password_incorrect},
                { EnumPasswordFieldStatus.blank, _identityModuleConfig.CustomTextService.PasswordBlankErrorMessage },
                { EnumPasswordFieldStatus.valid, string.Empty },
                { EnumPasswordFieldStatus.changed, string.Empty }
            };
            PasswordInputField.GetErrorMessage = GetPasswordErrorMessage;

            _pw = Shared.Extensions.Entry(PasswordInputField, "InputField_Entry");
            _pw.ReturnType = ReturnType.Next;
            _pw.Completed += _pw_Completed;
            _pw.TextChanged += PwEntry_TextChanged;
            // Both handlers fire in subscription order, so PwEntry_TextChanged updates the confirm
            // validator's Password before ReConfirmPwEntry_TextChanged revalidates the confirm
            // field against it.
            _pw.TextChanged += ReConfirmPwEntry_TextChanged;

            ConfirmPasswordInputField.GetErrorMessage = GetPasswordErrorMessage;
            _confirmpw = Shared.Extensions.Entry(ConfirmPasswordInputField, "InputField_Entry");
            _confirmpw.ReturnType = ReturnType.Go;
            _confirmpw.Completed += _confirm_Completed;
            _confirmpw.TextChanged += ConfirmPwEntry_TextChanged;
            _confirmpw.Focused += _confirmpw_Focused;
            _confirmpw.Unfocused += _confirmpw_Unfocused;

            NextButton.Pressed += NextButton_Pressed;
            // Starts hidden; the IsPwUpdated binding set below then drives it from the binding
            // context.
            Message.IsVisible = false;

            _crPw.SetBinding(Entry.TextProperty, "CurrentPassword");
			_pw.SetBinding(Entry.TextProperty, "Password");
            _confirmpw.SetBinding(Entry.TextProperty, "ConfirmPassword");
            Message.SetBinding(VisualElement.IsVisibleProperty, "IsPwUpdated");


            CurrentPasswordInputField.EntryIsPassword = true;
            PasswordInputField.EntryIsPassword = true;
            ConfirmPasswordInputField.EntryIsPassword = true;
		}

        void _crPw_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The IsReseting guard keeps the message visible when Reset clears text right after
            // PasswordUpdated has shown it.
            if (!CurrentPasswordInputField.IsReseting)
                Message.IsVisible = false;
        }

        private void CurrentPasswordInputField_PasswordUpdated(object sender, EventArgs e)
        {
            // The message is shown before the resets, which is why the text handlers skip hiding
            // it while a field is resetting.
            Message.IsVisible = true;
            PasswordInputField.Reset();
            ConfirmPasswordInputField.Reset();

            // The scroll is queued on the main thread to bring the newly shown message into view.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await this.FindByName<ScrollView>("PasswordScrollview").ScrollToAsync(Message, ScrollToPosition.MakeVisible, true);
            });
        }

        private async void _confirmpw_Unfocused(object sender, FocusEventArgs e)
        {
            // Leaving the confirm field scrolls the message back to the top of the view.
            await this.FindByName<ScrollView>("PasswordScrollview").ScrollToAsync(Message, ScrollToPosition.Start, true);
        }

        private async void _confirmpw_Focused(object sender, FocusEventArgs e)
        {
            await PasswordScrollview.ScrollToAsync(ConfirmPasswordInputField, ScrollToPosition.Center, true);
        }

        void PwEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!PasswordInputField.IsReseting)
                Message.IsVisible = false;
            // The as cast yields null for any other validator type, in which case no password is
            // copied.
            ConfirmPasswordValidator validator = ConfirmPasswordInputField.EntryValidator as ConfirmPasswordValidator;
            if(validator != null)
            {
                validator.Password = PasswordInputField.EntryText as string;
            }
        }

        private async void ReConfirmPwEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Revalidates the confirm field whenever the new password changes, so an earlier match
            // or mismatch result stays current.
            if (!PasswordInputField.IsReseting)
                await ConfirmPasswordInputField.ValidateAsync();
        }

        private async void ConfirmPwEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!ConfirmPasswordInputField.IsReseting)
                Message.IsVisible = false;

            // On Android only, the confirm field is re-centred on every keystroke as well as on
            // focus.
            if (Device.RuntimePlatform == Device.Android)
            {
                await PasswordScrollview.ScrollToAsync(ConfirmPasswordInputField, ScrollToPosition.Center, true);
            }
        }

        async void NextButton_Pressed(object sender, EventArgs e)
        {
            await Validate();
        }

		private void _crPw_Completed(object sender, EventArgs e)
		{
			_pw.Focus();
		}

		private void _pw_Completed(object sender, EventArgs e)
		{
			_confirmpw.Focus();
		}

        /// <summary>
        /// Pressing Go on the confirm entry validates, then executes the button's Command with a
        /// null parameter.
        /// </summary>
        private async void _confirm_Completed(object sender, EventArgs e)
		{
            await Validate();
            NextButton.Command.Execute(null);
		}

        /// <summary>
        /// Validates the new and confirm fields first, then checks the current-password field only
        /// if it is not already valid. For example, an empty current password sets the blank
        /// message and calls ToggleError(false). Non-empty text is validated, and a resulting valid
        /// status marks the entry valid.
        /// </summary>
        async Task Validate()
        {
            await PasswordInputField.ValidateAsync();
            await ConfirmPasswordInputField.ValidateAsync();
            if (!(bool)CurrentPasswordInputField.IsValidEntry)
            {
                if (string.IsNullOrEmpty(_crPw.Text))
                {
                    CurrentPasswordInputField.ErrorMessage = _identityModuleConfig.CustomTextService.PasswordBlankErrorMessage;
                    CurrentPasswordInputField.ToggleError(false);
                }
                else
                {
                    await CurrentPasswordInputField.ValidateAsync();
                    if (CurrentPasswordInputField.PasswordStatus.Equals(EnumPasswordFieldStatus.valid))
                    {
                        CurrentPasswordInputField.IsValidEntry = true;
                    }
                }
            }
        }

        public void AdjustHeaderHeights()
        {
            // On iOS notched phones and simulators, row 0 becomes 44 and row 4 becomes 15; other
            // devices keep the XAML heights.
            var cpwGrid = this.FindByName<Grid>("cpwGrid");
            if (Device.RuntimePlatform == Device.iOS)
            {
                DeviceInfo deviceInfo = _deviceInfoService.GetDeviceInfo();
                if (Shared.DeviceInfoEx.IsPhoneWithNotch(deviceInfo) || deviceInfo.isSimulator)
                {
                    cpwGrid.RowDefinitions[0].Height = 44;
                    cpwGrid.RowDefinitions[4].Height = 15;
                }
            }
        }

        protected override async void OnAppearing()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android the scroll view is reset to the top without animation before focus is
                // given to the current-password entry.
                await this.FindByName<ScrollView>("PasswordScrollview").ScrollToAsync(0, 0, false);
            }

            _crPw.Focus();

            base.OnAppearing();
        }

        /// <summary>
        /// The IAnimationPage hooks need no work here, so both are empty.
        /// </summary>
        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }
    }
}
