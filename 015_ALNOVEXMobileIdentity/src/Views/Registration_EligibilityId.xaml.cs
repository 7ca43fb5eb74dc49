/*
 * Runs a registration page that collects an eligibility id, checks it, and lets the user move on.
 * The constructor wires the entry's events, fills the label and help texts from configured
 * resources by swapping their placeholders, and adjusts header heights for the device. Validation
 * runs when the Next button is pressed, when the entry is completed, and, on Android only, when
 * the entry loses focus. Completing the entry also runs the Next button's command, but only after
 * validation passes. The entry gets focus each time the page appears, and the page slides in from
 * the bottom.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Validation.Validators;
using ALNOVEX.MobileIdentity.ViewModels;
using FormsControls.Base;
using Prism.Events;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Xamarin.Essentials;
using ALNOVEX.Mobile.Views.CustomEntryView;
using Acr.UserDialogs;
using Plugin.Messaging;
using ALNOVEX.MobileIdentity.Shared;
using ALNOVEX.MobileIdentity.Models.Configuration;

namespace ALNOVEX.MobileIdentity.Views
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class Registration_EligibilityId : ContentPage, IAnimationPage
    {
        IDeviceInfoService _deviceInfoService { get; }
        IEventAggregator _eventAggregator { get; set; }
        CustomEntry _eligId { get; set; }
        private string _error_message;
        /// <summary>
        /// Each read builds a new short slide animation that comes from the bottom, so no animation
        /// object is shared between transitions.
        /// </summary>
        public IPageAnimation PageAnimation
        {
            get
            {
                return new SlidePageAnimation()
                {
                    Duration = AnimationDuration.Short,
                    Subtype = AnimationSubtype.FromBottom
                };
            }
        }

        public IIdentityModuleConfig _identityModuleConfig { get; set; }
        public Registration_EligibilityId(IEventAggregator eventAggregator,
                                IDeviceInfoService deviceInfoService, IIdentityModuleConfig identityModuleConfig)
        {
            _deviceInfoService = deviceInfoService;
            _eventAggregator = eventAggregator;
            _identityModuleConfig = identityModuleConfig;

            // Named elements such as EligibilityIdInputField, NextBtn and ContentGrid exist only
            // after InitializeComponent, so every step below must stay after this call.
            InitializeComponent();


            #region Entry element events
            // Binds the field's text to the EligibilityId property of the page's binding context.
            EligibilityIdInputField.SetBinding(InputFieldEx.EntryTextPropoerty, "EligibilityId");
            _eligId = EligibilityIdInputField.Entry("InputField_Entry");
            _eligId.Unfocused += _eligibilityId_Unfocused;
            _eligId.ReturnType = ReturnType.Next;
            _eligId.Completed += _eligibilityId_Completed;
            NextBtn.Pressed += NextBtn_Pressed;
            // The field uses this delegate to turn its error codes into display text.
            EligibilityIdInputField.GetErrorMessage = GetErrorMessage;
            AdjustHeaderHeights();
            EligibilityIdInputField.Content.FindByName<CustomEntry>("InputField_Entry").TextChanged += Entry_TextChanged;
            
            #endregion

            // eligId
            EligibilityIdInputField.LabelText = _identityModuleConfig.MobileIdentityAppResources.Eligibility_eligibility_member_label;
            // this is to avoid showing the default xaml Image appearing momentarily during validation
            EligibilityIdInputField.Content.FindByName<Image>("InputField_VResult").Source = ImageSource.FromFile("Invisible_Check.png");
            // The configured text has two placeholders: @eligibilityId becomes the member label
            // and @phone becomes the customer service phone text.
            EligLanguage.Text = _identityModuleConfig.MobileIdentityAppResources.Eligibility_require_more_info_language
                            .Replace("@eligibilityId", _identityModuleConfig.MobileIdentityAppResources.Eligibility_eligibility_member_label)
                            .Replace("@phone", _identityModuleConfig.MobileIdentityAppResources.LoginPage_alert_phone_number_customer_service);
            _error_message = _identityModuleConfig.MobileIdentityAppResources.Eligibility_eligibility_member_error_message
                .Replace("@eligibilityId", _identityModuleConfig.MobileIdentityAppResources.Eligibility_eligibility_member_label);
        }

        #region Entry Control Events
        /// <summary>
        /// Only Android reacts when the field loses focus, by setting the error text and then
        /// validating. On other platforms, leaving the field does nothing here.
        /// </summary>
        async void _eligibilityId_Unfocused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                if (string.IsNullOrEmpty(EligibilityIdInputField.Content.FindByName<CustomEntry>("InputField_Entry").Text))
                {
                    EligibilityIdInputField.ErrorMessage = _error_message;
                }
                else
                {
                    EligibilityIdInputField.ErrorMessage = _error_message;
                }
                await Validate();
            }
        }


        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty((sender as CustomEntry).Text))
            {
                EligibilityIdInputField.ErrorMessage = _error_message;
            }
            else
            {
                EligibilityIdInputField.ErrorMessage = _error_message;
            }
        }
        async void NextBtn_Pressed(object sender, EventArgs e)
        {
            await Validate();
        }

        /// <summary>
        /// Pressing return validates first and runs the Next button's command, with a null
        /// parameter, only when validation succeeds.
        /// </summary>
        async void _eligibilityId_Completed(object sender, System.EventArgs e)
        {
            if (await Validate())
            {
                NextBtn.Command.Execute(null);
            }
        }

        string GetErrorMessage(string errorCode)
        {
            // Only the "Empty" code gets the configured message. Any other code yields an empty
            // string.
            switch (errorCode)
            {
                case "Empty":
                    return _error_message;
                default:
                    return string.Empty;

            }
        }

        /// <summary>
        /// Returns true whenever the field reports a valid entry. Otherwise it returns false after
        /// showing feedback. A field never typed into has null text, so the message is set and
        /// shown directly through ToggleError. Non-null text goes through the field's own
        /// asynchronous validation instead.
        /// </summary>
        async Task<bool> Validate()
        {
            var result = true;
            if (!EligibilityIdInputField.IsValidEntry)
            {
                if (EligibilityIdInputField.EntryText == null)
                {
                    EligibilityIdInputField.ErrorMessage = _error_message;
                    EligibilityIdInputField.ToggleError(false);
                }
                else
                {
                    await EligibilityIdInputField.ValidateAsync();
                }
                result = false;
            }

            return result;
        }

        #endregion

        public void AdjustHeaderHeights()
        {
            var regGrid = this.FindByName<Grid>("RegistrationGrid");
            // The change applies only on iOS, and only on a notched phone or a simulator. It sets
            // the header row to 44 and row 6 of the content grid to 15, so ContentGrid must have
            // at least seven rows.
            if (Device.RuntimePlatform == Device.iOS)
            {
                var deviceInfo = _deviceInfoService.GetDeviceInfo();
                if (deviceInfo.IsPhoneWithNotch() || deviceInfo.isSimulator)

                {
                    regGrid.RowDefinitions[0].Height = new GridLength(44);
                    ContentGrid.RowDefinitions[6].Height = new GridLength(15);
                }
            }
        }

        protected override void OnAppearing()
        {
            // Focusing on each appearance brings up the keyboard on the eligibility id entry.
            _eligId.Focus();
            base.OnAppearing();
        }

        /// <summary>
        /// Both animation callbacks do nothing. They are present only to satisfy IAnimationPage.
        /// </summary>
        public void OnAnimationStarted(bool isPopAnimation) { }

        public void OnAnimationFinished(bool isPopAnimation) { }
    }
}
