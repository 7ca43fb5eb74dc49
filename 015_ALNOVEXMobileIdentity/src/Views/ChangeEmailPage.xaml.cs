/*
 * Code-behind for a page that takes a new email address and the current password, checks both on
 * the client and only then runs the command bound to the Next button. The constructor wires the
 * two custom input fields to the view model properties NewEmailAddress and Password. It also sets
 * per-status error text and hooks entry events. Edits to the email re-validate it while it is not
 * yet valid and hide the confirmation message. Pressing Next, or Go on the password keyboard,
 * hides that message, awaits Validate, and executes NextButton.Command only when both fields pass.
 * The message is bound to IsEmailUpdated and is also shown when the email field reports the
 * changed status.
 */
using System;
using System.Threading.Tasks;
using FormsControls.Base;
using Prism.Events;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ALNOVEX.Mobile.Validation.Validators;
using ALNOVEX.MobileIdentity.Shared;
using ALNOVEX.Mobile.Views.CustomEntryView;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;


namespace ALNOVEX.MobileIdentity.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeEmailPage : ContentPage, IAnimationPage
	{
        private IDeviceInfoService _deviceInfoService { get; }
        private IEventAggregator _eventAggregator { get; set; }

        private CustomEntry _password { get; set; }
        private CustomEntry _newEmail { get; set; }
        public Models.Configuration.IIdentityModuleConfig _identityModuleConfig { get; set; }

        public ChangeEmailPage(IEventAggregator eventAggregator, IDeviceInfoService deviceInfoService, Models.Configuration.IIdentityModuleConfig identityModuleConfig)
        {
            _deviceInfoService = deviceInfoService;
            _eventAggregator = eventAggregator;


            _identityModuleConfig = identityModuleConfig;

            // Must run before anything below, because the named fields, NextButton, Message and
            // the grid used by AdjustHeaderHeights are created here.
            InitializeComponent();

            AdjustHeaderHeights();

            _newEmail = NewEmailAddressInputField.Entry("InputField_Entry");

            // The email keyboard with a Next return key lets Completed move focus on to the
            // password entry.
            _newEmail.Keyboard = Keyboard.Email;
            _newEmail.ReturnType = ReturnType.Next;


            _newEmail.Unfocused += _newEmail_Unfocused;
            _newEmail.Completed += _newEmail_Completed;
            _newEmail.TextChanged += _newEmail_TextChanged;
            _newEmail.SetBinding(Entry.TextProperty, "NewEmailAddress");
            NewEmailAddressInputField.FieldUpdated += SecurityAnswerUpdated;
            NewEmailAddressInputField.ShouldClearFieldAfterUpdate = true;
            // Maps each email field status to its error text: an invalid length reuses the
            // invalid-address text, and valid, changed and reset map to an empty string so no
            // error text is shown for them.
            NewEmailAddressInputField.errorDics = new System.Collections.Generic.Dictionary<FieldChangeStatus, string> {
                    { FieldChangeStatus.blank, _identityModuleConfig.CustomTextService.EmailBlankErrorMessage },
                    { FieldChangeStatus.incorrect, _identityModuleConfig.CustomTextService.EmailInvalidErrorMessage },
                    { FieldChangeStatus.invalidLength, _identityModuleConfig.CustomTextService.EmailInvalidErrorMessage },
                    { FieldChangeStatus.valid, string.Empty },
                    { FieldChangeStatus.changed, string.Empty },
                    { FieldChangeStatus.reset, string.Empty }
            };
            NewEmailAddressInputField.Content.FindByName<Image>("InputField_VResult").Source = ImageSource.FromFile("Invisible_Check.png");

            _password = PasswordInputField.PasswordEntry("InputField_Entry");
            // The Go return key raises Completed, which takes the same validate-then-submit path
            // as the Next button.
            _password.ReturnType = ReturnType.Go;
            _password.SetBinding(Entry.TextProperty, "Password");
            _password.IsPassword = true;
            _password.Completed += _password_Completed;
            PasswordInputField.Content.FindByName<Image>("InputField_VResult").Source = ImageSource.FromFile("Invisible_Check.png");
            PasswordInputField.PasswordUpdated += this.CurrentPasswordInputField_PasswordUpdated;
            // Incorrect uses the app resource text, blank uses the configured text, and valid and
            // changed carry no text.
            PasswordInputField.errorDics = new System.Collections.Generic.Dictionary<EnumPasswordFieldStatus, string> {
                { EnumPasswordFieldStatus.incorrect, MobileIdentity.Resources.AppResources.ChangePassword_password_incorrect },
                { EnumPasswordFieldStatus.blank, _identityModuleConfig.CustomTextService.PasswordBlankErrorMessage },
                { EnumPasswordFieldStatus.valid, string.Empty },
                { EnumPasswordFieldStatus.changed, string.Empty }
            };
            Message.SetBinding(VisualElement.IsVisibleProperty, "IsEmailUpdated");
            NextButton.Pressed += NextButton_Pressed;
            // Starts hidden; it is shown again only through the IsEmailUpdated binding or
            // SecurityAnswerUpdated.
            Message.IsVisible = false;
        }

        /// <summary>
        /// Gets the page animation.
        /// </summary>
        /// <value>The page animation.</value>
        public IPageAnimation PageAnimation
        {
            get
            {
                // A new animation object is built on each read, sliding the page in from the
                // bottom at medium speed.
                return new SlidePageAnimation
                {
                    Subtype = AnimationSubtype.FromBottom,
                    Duration = AnimationDuration.Medium
                };
            }
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        /// <summary>
        /// On iOS, a phone with a notch or the simulator gets a fixed 44 for grid row 0 and 15 for
        /// row 4; on all other devices the heights defined in XAML stay. The grid must have at
        /// least five rows or the index throws.
        /// </summary>
        public void AdjustHeaderHeights()
        {

            var changeEmailGrid = this.FindByName<Grid>("changeEmailGrid");

            // Adjust the spacing of the top of the account grid for notched i Phone
            if (Device.RuntimePlatform == Device.iOS)
            {
                var deviceInfo = _deviceInfoService.GetDeviceInfo();

                if (deviceInfo.IsPhoneWithNotch() || deviceInfo.isSimulator)
                {
                    changeEmailGrid.RowDefinitions[0].Height = new GridLength(44, GridUnitType.Absolute);
                    changeEmailGrid.RowDefinitions[4].Height = new GridLength(15, GridUnitType.Absolute);
                }
            }
        }

        /// <summary>
        /// Only on Android, leaving the email entry while it is not yet valid runs the field's
        /// async validation so the error shows at once.
        /// </summary>
        private async void _newEmail_Unfocused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                if ((bool)NewEmailAddressInputField.IsValidEntry == false)
                {
                    await NewEmailAddressInputField.ValidateAsync();
                }
            }
        }
        private void _newEmail_Completed(object sender, EventArgs e)
        {
            _password.Focus();
        }
        /// <summary>
        /// Skipped while the field is resetting. Any other edit hides the confirmation. While the
        /// email is not valid, empty text sets the blank status and toggles the error without async
        /// validation, and non-empty text sets the reset status before re-validating.
        /// </summary>
        private async void _newEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (NewEmailAddressInputField.IsReseting == false)
            {
                Message.IsVisible = false;
                var emailEntry = _newEmail;
                if ((bool)NewEmailAddressInputField.IsValidEntry == false)
                {
                    if (string.IsNullOrEmpty(emailEntry.Text))
                    {
                        NewEmailAddressInputField.FieldUpdateStatus = FieldChangeStatus.blank;
                        NewEmailAddressInputField.ToggleError(false);
                    }
                    else
                    {
                        NewEmailAddressInputField.FieldUpdateStatus = FieldChangeStatus.reset;
                        await NewEmailAddressInputField.ValidateAsync();
                    }
                }
            }
        }
        /// <summary>
        /// Shows the confirmation message only when the email field's status is changed; other
        /// statuses leave it as it is.
        /// </summary>
        private void SecurityAnswerUpdated(object sender, EventArgs e)
        {
            if (NewEmailAddressInputField.FieldUpdateStatus.Equals(FieldChangeStatus.changed))
            {
                Message.IsVisible = true;
            }
        }
        void CurrentPasswordInputField_PasswordUpdated(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Same flow as NextButton_Pressed, so submitting from the keyboard and pressing the button
        /// behave alike.
        /// </summary>
        private async void _password_Completed(object sender, EventArgs e)
        {
            DisableMessage();
            var validated = await Validate();
            if (validated)
            {
                NextButton.Command.Execute(null);
            }
        }
        private async void NextButton_Pressed(object sender, EventArgs e)
        {
            DisableMessage();
            var validated = await Validate();
            if (validated)
            {
                NextButton.Command.Execute(null);
            }
        }
        /// <summary>
        /// Hides any earlier confirmation before a new attempt is validated.
        /// </summary>
        void DisableMessage()
        {
            if (Message.IsVisible)
            {
                Message.IsVisible = false;
            }
        }
        /// <summary>
        /// Both fields are always checked, so both errors can show at once, and a field already
        /// marked valid is not checked again. Empty text gets the blank message straight away;
        /// otherwise the field's async validation decides. Example: blank email and a wrong
        /// password give emailValid false, then the password check sets passwordValid false, so the
        /// method returns false and the command does not run.
        /// </summary>
        private async Task<bool> Validate()
        {
            bool emailValid = true, passwordValid = true;
            var emailEntry = _newEmail;
            if ((bool)NewEmailAddressInputField.IsValidEntry == false)
            {
                if (string.IsNullOrEmpty(emailEntry.Text))
                {
                    NewEmailAddressInputField.ErrorMessage = _identityModuleConfig.CustomTextService.EmailBlankErrorMessage;
                    NewEmailAddressInputField.ToggleError(false);
                    emailValid = false;
                }
                else
                {
                    await NewEmailAddressInputField.ValidateAsync();
                    // The result is read back from IsValidEntry, which the field's async
                    // validation is expected to update.
                    if ((bool)NewEmailAddressInputField.IsValidEntry == false)
                    {
                        emailValid = false;
                    }
                }
            }
            if ((bool)PasswordInputField.IsValidEntry == false)
            {
                if (string.IsNullOrEmpty(_password.Text))
                {
                    PasswordInputField.ErrorMessage = _identityModuleConfig.CustomTextService.PasswordBlankErrorMessage;
                    PasswordInputField.ToggleError(false);
                    passwordValid = false;
                }
                else
                {
                    await PasswordInputField.ValidateAsync();
                    // For the password, success is read from PasswordStatus. IsValidEntry is then
                    // set to true so later calls skip re-validating it.
                    if (PasswordInputField.PasswordStatus.Equals(EnumPasswordFieldStatus.valid))
                    {
                        PasswordInputField.IsValidEntry = true;
                    }
                    else
                    {
                        passwordValid = false;
                    }
                }
            }
            // Submission goes ahead only when both checks pass.
            return emailValid && passwordValid;
        }
    }
}
