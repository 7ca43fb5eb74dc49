/*
 * Code-behind for a registration page where the user picks a security question and types an
 * answer. The constructor binds the picker to "SecurityQuestions" and the answer field to
 * "SecurityAnswer", then hooks focus, completion and button events. Validate is the shared check:
 * it shows error visuals on the answer field and on the picker, and returns false if either is
 * invalid. The Register button's Pressed handler only runs Validate, while finishing the answer
 * entry validates and then executes the button's command. Picker index 0 counts as no question
 * chosen, so only indexes above zero pass.
 */
using System;
using System.Threading.Tasks;

using ALNOVEX.Mobile.Common.Services.Services.Interfaces;

using Prism.Events;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ALNOVEX.MobileIdentity.Shared;
using FormsControls.Base;
using ALNOVEX.MobileIdentity.Models.Configuration;

namespace ALNOVEX.MobileIdentity.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Registration_SecurityQuestion : ContentPage, IAnimationPage
    {
        private IDeviceInfoService _deviceInfoService { get; }
        private Picker _sQPicker { get; }

        private IEventAggregator _eventAggregator { get; set; }

        private ALNOVEX.Mobile.Views.CustomEntryView.CustomEntry _securityAnswer { get; set; }

        public ALNOVEX.MobileIdentity.Models.Configuration.IIdentityModuleConfig _identityModuleConfig { get; set; }

        /// <summary>
        /// Each read builds a new slide-from-bottom animation instead of reusing one instance.
        /// </summary>
        public IPageAnimation PageAnimation
        {
            get
            {
                return new SlidePageAnimation
                {
                    Subtype = AnimationSubtype.FromBottom,
                    Duration = AnimationDuration.Shorter
                };
            }
        }

        public Registration_SecurityQuestion(IEventAggregator eventAggregator, IDeviceInfoService deviceInfoService, IIdentityModuleConfig identityModuleConfig)
        {
            _deviceInfoService = deviceInfoService;
            _eventAggregator = eventAggregator;

            InitializeComponent();

            _identityModuleConfig = identityModuleConfig;
            // The inner entry is found by name inside the custom input control. With
            // ReturnType.Go, pressing the keyboard key raises Completed, which can submit the
            // form.
            _securityAnswer = SecurityAnswerInputField.Entry("InputField_Entry");
            _securityAnswer.Completed += _securityAnswer_Completed;
            _securityAnswer.ReturnType = ReturnType.Go;
            _securityAnswer.Unfocused += _securityAnswer_Unfocused;

            // This uses _deviceInfoService and named grids, so it must run after that field is
            // assigned and after InitializeComponent.
            AdjustHeaderHeights();

            // These are the neutral underline values. A valid selection and OnAppearing restore
            // the same values, and the error state uses red at full opacity.
            sqBoxview.Opacity = 0.2;
            sqBoxview.Color = Color.LightGray;

            _sQPicker = this.FindByName<Picker>("SQpicker");
            _sQPicker.SetBinding(Picker.ItemsSourceProperty, "SecurityQuestions", BindingMode.TwoWay);
            _sQPicker.Unfocused += _sQPicker_Unfocused;
            _sQPicker.SelectedIndexChanged += SecuritySelectionChanged;

            SecurityAnswerInputField.SetBinding(InputFieldEx.EntryTextPropoerty, "SecurityAnswer");
            // Only the "Empty" code maps to text. Every other code yields an empty message.
            SecurityAnswerInputField.GetErrorMessage = (errorCode) =>
            {
                if(errorCode == "Empty")
                {
                    return _identityModuleConfig.CustomTextService.SecurityAnswerBlankErrorMessage;
                }
                return String.Empty;
            };
            var button = this.FindByName<Button>("RegisterButton");
            button.Pressed += RegisterBtn_Pressed;

            SecurityAnswerInputField.Content.FindByName<Image>("InputField_VResult").Source = ImageSource.FromFile("Invisible_Check.png");
            SecurityAnswerInputField.ErrorMessage = _identityModuleConfig.CustomTextService.SecurityAnswerBlankErrorMessage;
        }

        private void _sQPicker_Unfocused(object sender, FocusEventArgs e)
        {
            // Leaving the picker with nothing chosen (-1) selects index 0. Validate still rejects
            // index 0, so this never passes validation on its own.
            if(_sQPicker.SelectedIndex < 0)
            {
                _sQPicker.SelectedIndex = 0;
            }
        }

        private async void _securityAnswer_Unfocused(object sender, FocusEventArgs e)
        {
            // On Android an invalid field first runs the control's own validation. The page-level
            // Validate runs on every platform either way.
            if (Device.RuntimePlatform == Device.Android && !SecurityAnswerInputField.IsValidEntry)
            {
                await SecurityAnswerInputField.ValidateAsync();
            }
            await Validate();
        }

        private void SecuritySelectionChanged(object sender, EventArgs e)
        {
            // The handler acts only while the picker has focus. When the index changes while the
            // picker isn't focused, for example when it is set in code, the answer and the error
            // visuals stay as they are.
            if(_sQPicker.IsFocused)
            {
                var securityAnswerView = _securityAnswer;
                // Changing the question clears any answer typed for the previous one.
                if(!String.IsNullOrEmpty(securityAnswerView.Text))
                {
                    securityAnswerView.Text = String.Empty;
                }
                // For index 2, the error is hidden and focus moves to the answer. For index 0, the
                // red error underline and label are shown.
                if (_sQPicker.SelectedIndex > 0)
                {
                    _sQPicker.TextColor = Color.White;
                    this.FindByName<BoxView>("sqBoxview").Color = Color.LightGray;
                    this.FindByName<Label>("ErrorLabel").IsVisible = false;
                    this.FindByName<BoxView>("sqBoxview").Opacity = 0.2;
                    _securityAnswer.Focus();
                    SecurityAnswerInputField.Entry("InputField_Entry").Text = String.Empty;
                }
                else
                {
                    this.FindByName<BoxView>("sqBoxview").Color = Color.FromHex("FF5353");
                    this.FindByName<Label>("ErrorLabel").IsVisible = true;
                    this.FindByName<BoxView>("sqBoxview").Opacity = 1;
                }
            }
        }

        private async void RegisterBtn_Pressed(object sender, EventArgs e)
        {
            await Validate();
        }

        private async void _securityAnswer_Completed(object sender, EventArgs e)
        {
            if(await Validate())
            {
                // The command runs with a null parameter and only when both the answer and the
                // question pass.
                RegisterButton.Command.Execute(null);
            }
        }

        public void OnTappedFocusOnPicker(object sender, EventArgs args)
        {
            this.SQpicker.Focus();
        }

        public void AdjustHeaderHeights()
        {
            var grid = this.FindByName<Grid>("RegistrationGrid");

            if (Device.RuntimePlatform == Device.iOS)
            {
                var info = _deviceInfoService.GetDeviceInfo();

                // Notched phones and simulators get a 44-unit top row and a 15-unit seventh row in
                // ContentGrid. All other devices keep the heights set in XAML.
                if (info.IsPhoneWithNotch() || info.isSimulator)
                {
                    grid.RowDefinitions[0].Height = new GridLength(44);
                    ContentGrid.RowDefinitions[6].Height = new GridLength(15);
                }
            }
        }

        private async Task<bool> Validate()
        {
            var isValid = true;

            // An empty answer gets the blank message through ToggleError(false). A non-empty but
            // invalid answer goes through the control's ValidateAsync. Both paths fail the check.
            if (!SecurityAnswerInputField.IsValidEntry)
            {
                if (SecurityAnswerInputField.EntryText == null || String.IsNullOrEmpty(SecurityAnswerInputField.EntryText.ToString()))
                {
                    SecurityAnswerInputField.ErrorMessage = _identityModuleConfig.CustomTextService.SecurityAnswerBlankErrorMessage;
                    SecurityAnswerInputField.ToggleError(false);
                }
                else
                {
                    await SecurityAnswerInputField.ValidateAsync();
                }
                isValid = false;
            }
            // Both checks always run, so errors on the answer and on the question show at the same
            // time.
            if (SQpicker.SelectedIndex <= 0)
            {
                this.FindByName<Label>("ErrorLabel").IsVisible = true;
                this.FindByName<BoxView>("sqBoxview").Color = Color.FromHex("FF5353");
                this.FindByName<BoxView>("sqBoxview").Opacity = 1;

                isValid = false;
            }

            return isValid;
        }

        protected override void OnAppearing()
        {
            // Each time the page appears, the question error visuals are reset. The answer field's
            // error state isn't touched here.
            this.FindByName<BoxView>("sqBoxview").Color = Color.LightGray;
            this.FindByName<Label>("ErrorLabel").IsVisible = false;
            this.FindByName<BoxView>("sqBoxview").Opacity = 0.2;
            base.OnAppearing();
        }

        /// <summary>
        /// Handles Animation started.
        /// </summary>
        /// <param name="isPopAnimation">Is PopAnimation.</param>
        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        /// <summary>
        /// Handles Animation finished.
        /// </summary>
        /// <param name="isPopAnimation">Is PopAnimation.</param>
        public void OnAnimationFinished(bool isPopAnimation)
        {
        }
    }
}
