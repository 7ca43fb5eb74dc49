/*
 * Collects a security question choice and its answer, and shows field-level errors until both are
 * valid. The constructor looks up the answer entry and the picker and wires their events. It binds
 * them to "SecurityAnswer", "SecurityQuestions" and "SelectedQuestion" on the page's binding
 * context. Validate combines the picker check with the answer field's own validation. A
 * network-error subscription held from OnAppearing to OnDisappearing, plus the field's noInternet
 * status, both lead to the same toast.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Events;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Shared;
using FormsControls.Base;
using Prism.Events;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;

namespace ALNOVEX.MobileIdentity.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnforceSecurityQuestionPage : ContentPage, IAnimationPage
    {
        private IDeviceInfoService _deviceInfoService { get; }

        private Picker _sQPicker { get; }
        private IEventAggregator _eventAggregator { get; set; }
        private Mobile.Views.CustomEntryView.CustomEntry _securityAnswer { get; set; }

        public IIdentityModuleConfig _identityModuleConfig { get; set; }
        private Shared.IToastMessage _toastMessage { get; }

        /// <summary>
        /// Set on each OnAppearing and passed to Unsubscribe in OnDisappearing, so the handler is
        /// attached only while the page is shown.
        /// </summary>
        protected SubscriptionToken _networkErrorEventToken { get; set; }

        /// <summary>
        /// A new animation object is built on every read of this property.
        /// </summary>
        public IPageAnimation PageAnimation => new SlidePageAnimation
        {
            Subtype = AnimationSubtype.FromRight,
            Duration = AnimationDuration.Default
        };

        public EnforceSecurityQuestionPage(IEventAggregator eventAggregator,
            IDeviceInfoService deviceInfoService,
            IIdentityModuleConfig identityModuleConfig,
            Shared.IToastMessage toastMessage)
        {

            _eventAggregator = eventAggregator;

            _deviceInfoService = deviceInfoService;
            _identityModuleConfig = identityModuleConfig;
            _toastMessage = toastMessage;

            InitializeComponent();
            // Must follow InitializeComponent, because it looks up the grid by name, and must
            // follow the _deviceInfoService assignment above, because it reads device info on iOS.
            AdjustHeaderHeights();

            // The real Entry sits inside the custom input field and is found by its name. Its
            // events drive the validation triggers in the Triggers region.
            _securityAnswer = SecurityAnswerInputField.Entry("InputField_Entry");
            _securityAnswer.Completed += _securityAnswer_Completed;
            _securityAnswer.ReturnType = ReturnType.Go;
            _securityAnswer.TextChanged += _securityAnswer_TextChanged;
            _securityAnswer.Unfocused += _securityAnswer_Unfocused;
            _securityAnswer.SetBinding(Entry.TextProperty, "SecurityAnswer");

            SecurityAnswerInputField.FieldUpdated += SecurityAnswerUpdated;

            // Maps each field status to the text the field shows. Statuses mapped to an empty
            // string show no message.
            SecurityAnswerInputField.errorDics = new System.Collections.Generic.Dictionary<FieldChangeStatus, string>
            {
                {FieldChangeStatus.blank, _identityModuleConfig.CustomTextService.SecurityAnswerBlankErrorMessage },
                {FieldChangeStatus.incorrect, _identityModuleConfig.CustomTextService.SecurityAnswerErrorMessage },
                {FieldChangeStatus.invalidLength, _identityModuleConfig.CustomTextService.SecurityAnswerLengthErrorMessage },
                {FieldChangeStatus.valid, string.Empty },
                {FieldChangeStatus.changed, string.Empty },
                {FieldChangeStatus.reset, string.Empty },
                {FieldChangeStatus.noInternet, string.Empty }
            };

            SecurityAnswerInputField.Content.FindByName<Image>("InputField_VResult").Source = ImageSource.FromFile("Invisible_Check.png");


            _sQPicker = this.FindByName<Picker>("SQpicker");
            _sQPicker.SetBinding(Picker.ItemsSourceProperty, "SecurityQuestions", BindingMode.TwoWay);
            _sQPicker.SetBinding(Picker.SelectedItemProperty, "SelectedQuestion", BindingMode.TwoWay);
            _sQPicker.Unfocused += _sQPicker_Unfocused;
            // SecuritySelectionChanged reacts only while the picker is focused, so changes pushed
            // through the SelectedItem binding leave the error styling as it is.
            _sQPicker.SelectedIndexChanged += SecuritySelectionChanged;

            UpdateButton.Pressed += NextButton_Pressed;
        }

        /// <summary>
        /// An unfocused picker with no selection (-1) is set to index 0. Index 0 is still rejected
        /// by Validate and SecuritySelectionChanged, which both treat index 0 or less as no choice.
        /// </summary>
        private void _sQPicker_Unfocused(object sender, FocusEventArgs e)
        {
            if (_sQPicker.SelectedIndex == -1)
            {
                _sQPicker.SelectedIndex = 0;
            }
        }

        private void SecuritySelectionChanged(object sender, EventArgs e)
        {
            if(_sQPicker.IsFocused)
            {
                // Choosing a real question clears the picker error and also empties and resets the
                // answer field, so an answer typed for an earlier question is not kept.
                if(_sQPicker.SelectedIndex > 0)
                {
                    _sQPicker.TextColor = Color.White;
                    this.FindByName<BoxView>("sqBoxview").Color = Color.LightGray;
                    this.FindByName<Label>("ErrorLabel").IsVisible = false;
                    this.FindByName<BoxView>("sqBoxview").Opacity = 0.2;
                    SecurityAnswerInputField.Entry("InputField_Entry").Text = string.Empty;
                    SecurityAnswerInputField.Reset();
                }
                else
                {
                    // Index 0 was chosen: the underline turns red at full opacity and the error
                    // label appears.
                    this.FindByName<BoxView>("sqBoxview").Color = Color.FromHex("FF5353");
                    this.FindByName<Label>("ErrorLabel").IsVisible = true;
                    this.FindByName<BoxView>("sqBoxview").Opacity = 1;
                    return;

                }
            }

        }

        public void OnTappedFocusOnPicker(object sender, EventArgs args)
        {
            SQpicker.Focus();
        }

        #region Triggers
        /// <summary>
        /// Re-checks only while the field is not already valid. Empty text sets the blank status
        /// without running validation. Other text sets the reset status and then runs
        /// ValidateAsync.
        /// </summary>
        private async void _securityAnswer_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = _securityAnswer;
            
            if (!(bool)SecurityAnswerInputField.IsValidEntry)
            {
                if (String.IsNullOrEmpty(entry.Text))
                {
                    SecurityAnswerInputField.FieldUpdateStatus = FieldChangeStatus.blank;
                    SecurityAnswerInputField.ToggleError(false);
                }
                else
                {
                    SecurityAnswerInputField.FieldUpdateStatus = FieldChangeStatus.reset;
                    await SecurityAnswerInputField.ValidateAsync();
                }
            }

        }

        /// <summary>
        /// Raised by the input field after an update. Only the noInternet status is acted on, and
        /// it reuses the handler subscribed to NetworkErrorEvent.
        /// </summary>
        private void SecurityAnswerUpdated(object sender, EventArgs e)
        {
            if (SecurityAnswerInputField.FieldUpdateStatus.Equals(FieldChangeStatus.noInternet))
            {
                NoInternetHandler(new NetworkErrorEventArgs());
            }
        }

        private async void _securityAnswer_Unfocused(object sender, FocusEventArgs e)
        {
            // Trigger validation immediately, work-around for Android-only
            if (Xamarin.Forms.Device.RuntimePlatform == "Android" && !(bool)SecurityAnswerInputField.IsValidEntry)
            {
                await SecurityAnswerInputField.ValidateAsync();
            }
        }

        /// <summary>
        /// The keyboard Go key runs the button's command only when both checks pass.
        /// NextButton_Pressed below only shows errors and does not run the command.
        /// </summary>
        private async void _securityAnswer_Completed(object sender, EventArgs e)
        {
            if (await Validate())
            {
                UpdateButton.Command.Execute(null);
            }
        }

        #endregion

        #region Touch Handlers

        private async void NextButton_Pressed(object sender, EventArgs e)
        {      
            await Validate();

        }

        /// <summary>
        /// Both checks always run, so both errors can appear at once. For example, index 0 with an
        /// empty answer shows the picker error and the blank-answer error, and returns false. A
        /// non-empty answer is sent to ValidateAsync, and IsValidEntry is then read again.
        /// </summary>
        private async Task<bool> Validate()
        {
            bool isSecurityQuestionSelected = true;
            bool isSecurityAnswerValid = true;
            if (SQpicker.SelectedIndex <= 0)
            {
                ErrorLabel.IsVisible = true;
                this.FindByName<BoxView>("sqBoxview").Color = Color.FromHex("FF5353");
                this.sqBoxview.Opacity = 1;
                isSecurityQuestionSelected = false;
            }
            if (!(bool)SecurityAnswerInputField.IsValidEntry)
            {
                if (SecurityAnswerInputField.EntryText == null
                    || String.IsNullOrEmpty(SecurityAnswerInputField.EntryText.ToString()))
                {
                    // The blank message is set directly here instead of through the errorDics
                    // status mapping.
                    SecurityAnswerInputField.ErrorMessage = _identityModuleConfig.CustomTextService.SecurityAnswerBlankErrorMessage;
                    SecurityAnswerInputField.ToggleError(false);
                    isSecurityAnswerValid = false;
                }
                else
                {
                    await SecurityAnswerInputField.ValidateAsync();
                    if (!(bool)SecurityAnswerInputField.IsValidEntry)
                    {
                        isSecurityAnswerValid = false;
                    }
                }
            }

            // True only when a question after index 0 is chosen and the answer field is valid.
            return isSecurityAnswerValid && isSecurityQuestionSelected;
        }
        #endregion
        /// <summary>
        /// Empty implementations required by IAnimationPage.
        /// </summary>
        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }

        /// <summary>
        /// On Android the scroll view is reset to the top with no animation, and this finishes
        /// before the network-error subscription is made.
        /// </summary>
        protected override async void OnAppearing()
        {
            if (Device.RuntimePlatform == "Android")
            {
                await SecurityQuestionScrollview.ScrollToAsync(0, 0, false);
            }
            _networkErrorEventToken = _eventAggregator.GetEvent<NetworkErrorEvent>().Subscribe(NoInternetHandler);
            base.OnAppearing();
        }

        /// <summary>
        /// Hardware back runs the logout command. Returning true stops the default back navigation,
        /// so the user cannot leave this page by going back.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogoutButton.Command.Execute(null);
            return true;
        }

        protected override void OnDisappearing()
        {
            _eventAggregator.GetEvent<NetworkErrorEvent>().Unsubscribe(_networkErrorEventToken);
            base.OnDisappearing();
        }

        #region Private Methods
        /// <summary>
        /// On iOS phones with a notch and on simulators, row 0 is set to 44 units and row 4 to 15
        /// units. The grid must have at least five row definitions.
        /// </summary>
        private void AdjustHeaderHeights()
        {
            Grid grid = this.FindByName<Grid>("enforceSQGrid");

            if (Device.RuntimePlatform == Device.iOS)
            {
                var deviceInfo = _deviceInfoService.GetDeviceInfo();

                //Workaround the way Forms xaml handles OnPlatform iOS for
                //Rows and Columns
                if (DeviceInfoEx.IsPhoneWithNotch(deviceInfo)
                    || deviceInfo.isSimulator)
                {
                    grid.RowDefinitions[0].Height = new GridLength(44);
                    grid.RowDefinitions[4].Height = new GridLength(15);
                }
            }
        }
        #endregion

        #region NetworkError
        /// <summary>
        /// Uses the configured resource text, or a built-in English message when that text is null,
        /// empty or whitespace.
        /// </summary>
        public void NoInternetHandler(NetworkErrorEventArgs args)
        {
            string toastMessage = _identityModuleConfig.MobileIdentityAppResources.No_Internet_Toast_Message;
            _toastMessage.DisplayToast(string.IsNullOrWhiteSpace(toastMessage) ? "No Internet Connection." : toastMessage);
        }
        #endregion
    }
}
