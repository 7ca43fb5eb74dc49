/*
 * A registration page that collects an email address and a phone number, validates them, and moves
 * the user from one field to the next. The constructor binds the two input fields to "Email" and
 * "Phone" on the binding context, attaches the entry handlers, masks the phone entry and adjusts
 * header heights for notched iOS devices. Text-change handlers pick which email error message to
 * show next, while Validate checks the email first and looks at the phone only once the email
 * passes. Completing the phone entry runs Validate and executes the Next button's command only on
 * success.
 */
using FluentValidation.Results;
using Prism.Events;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Shared;
using ALNOVEX.MobileIdentity.Validation;
using FormsControls.Base;
using ALNOVEX.Mobile.Views.CustomEntryView;
using ALNOVEX.Mobile.Validation.Validators;

namespace ALNOVEX.MobileIdentity.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Registration_Email : ContentPage, IAnimationPage
    {
        private IDeviceInfoService _deviceInfoService { get; }
        private IEventAggregator _eventAggregator { get; set; }

        /// <summary>
        /// A new bottom-slide animation object is built on every read of this property.
        /// </summary>
        public IPageAnimation PageAnimation
        {
            get
            {
                return new SlidePageAnimation()
                {
                    Subtype = AnimationSubtype.FromBottom,
                    Duration = AnimationDuration.Short
                };
            }
        }

        private CustomEntry _email { get; set; }
        private CustomEntry _phone { get; set; }
        public IIdentityModuleConfig _identityModuleConfig { get; set; }

        public Registration_Email(IEventAggregator eventAggregator, IDeviceInfoService deviceInfoService, IIdentityModuleConfig identityModuleConfig)
        {
            _deviceInfoService = deviceInfoService;
            _eventAggregator = eventAggregator;
            _identityModuleConfig = identityModuleConfig;
            InitializeComponent();

            // The fields are assigned before InitializeComponent because AdjustHeaderHeights,
            // called below, reads _deviceInfoService and the named grids that the XAML creates.
            EmailInputField.SetBinding(InputFieldEx.EntryTextPropoerty, "Email");
            _email = EmailInputField.Entry("InputField_Entry");
            _email.Unfocused += _email_Unfocused;
            _email.ReturnType = ReturnType.Next;
            _email.Completed += _email_Completed;
            NextBtn.Pressed += NextBtn_Pressed;
            AdjustHeaderHeights();

            EmailInputField.Content.FindByName<CustomEntry>("InputField_Entry").TextChanged += EmailEntry_TextChanged;
            // The validation icon starts out as the invisible image, so no mark shows before the
            // user types.
            EmailInputField.Content.FindByName<Image>("InputField_VResult").Source = ImageSource.FromFile("Invisible_Check.png");
            EmailInputField.GetErrorMessage = GetEmailErrorMessage;

            PhoneInputField.SetBinding(InputFieldEx.EntryTextPropoerty, "Phone");
            _phone = PhoneInputField.Entry("InputField_Entry");
            _phone.Keyboard = Keyboard.Telephone;
            // The mask shapes typed digits into the "(XXX)-XXX-XXXX" layout, for example ten
            // digits become "(555)-123-4567".
            var phoneBehavior = new MaskedBehavior()
            {
                Mask = "(XXX)-XXX-XXXX"
            };
            _phone.TextColor = Color.White;
            _phone.PlaceholderColor = Color.White;
            _phone.Behaviors.Add(phoneBehavior);
            _phone.TextChanged += PhoneEntry_TextChanged;
            _phone.ReturnType = ReturnType.Go;
            _phone.Completed += _phone_Completed;
            PhoneInputField.GetErrorMessage = GetPhoneErrorMessage;
            PhoneInputField.Content.FindByName<Image>("InputField_VResult").Source = ImageSource.FromFile("Invisible_Check.png");
        }

        private async void _email_Unfocused(object sender, FocusEventArgs e)
        {
            // On Android only, losing focus picks the blank or invalid message from the current
            // text and then validates. The boolean result is ignored.
            if (Device.RuntimePlatform == Device.Android) 
            {
                if (string.IsNullOrEmpty(EmailInputField.Content.FindByName<CustomEntry>("InputField_Entry").Text))
                {
                    EmailInputField.ErrorMessage = _identityModuleConfig.CustomTextService.EmailBlankErrorMessage;
                }
                else
                {
                    EmailInputField.ErrorMessage = _identityModuleConfig.CustomTextService.EmailInvalidErrorMessage;
                }

                await Validate();
            }
        }

        /// <summary>
        /// Only the message text is set here, not whether it is shown, so any later error display
        /// matches the current text. Empty text selects the blank message and any other text
        /// selects the invalid message.
        /// </summary>
        private void EmailEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty((sender as CustomEntry).Text))
            {
                EmailInputField.ErrorMessage = _identityModuleConfig.CustomTextService.EmailBlankErrorMessage;
                return;
            }
            EmailInputField.ErrorMessage = _identityModuleConfig.CustomTextService.EmailInvalidErrorMessage;
        }

        /// <summary>
        /// The green mark appears as soon as the phone entry holds any text, whether or not it is a
        /// valid number. For example, "(5" already shows it.
        /// </summary>
        private void PhoneEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty((sender as CustomEntry).Text))
            {
                PhoneInputField.ValidResultImagePath = "Invisible_Check.png";
                return;
            }
            PhoneInputField.ValidResultImagePath = "greenmark.png";
        }

        private string GetEmailErrorMessage(string errorCode)
        {
            // An error code of "Empty" maps to the blank message. Any other code, including null,
            // maps to the invalid message.
            if (errorCode == "Empty")
            {
                return _identityModuleConfig.CustomTextService.EmailBlankErrorMessage;
            }
            return _identityModuleConfig.CustomTextService.EmailInvalidErrorMessage;
        }

        private string GetPhoneErrorMessage(string errorCode)
        {
            // The phone field gets empty error text for every error code.
            return string.Empty;
        }

        private async void NextBtn_Pressed(object sender, EventArgs e)
        {
            var x = await Validate();
        }

        /// <summary>
        /// The Go key on the phone entry validates first and runs the Next button's command only
        /// when Validate returns true.
        /// </summary>
        private async void _phone_Completed(object sender, EventArgs e)
        {
            if (await Validate())
            {
                NextBtn.Command.Execute(null);
            }
        }

        /// <summary>
        /// The Next key on the email entry moves focus to the phone entry.
        /// </summary>
        private void _email_Completed(object sender, EventArgs e)
        {
            _phone.Focus();
        }

        private async Task<bool> Validate()
        {
                // The email is checked first, and the method returns false without looking at the
                // phone. Null text gets the blank message directly. Any other text, including an
                // empty string, is passed to the field's own async validation.
                if (!EmailInputField.IsValidEntry)
                {
                    if (EmailInputField.EntryText == null)
                    {
                        EmailInputField.ErrorMessage = _identityModuleConfig.CustomTextService.EmailBlankErrorMessage;
                        EmailInputField.ToggleError(false);
                    }
                    else
                    {
                        await EmailInputField.ValidateAsync();
                    }
                    return false;
                }
                var phoneValidator = new PhoneValidator();

                // The phone validator runs on a thread-pool task, and .Result blocks until it
                // finishes. If EntryText is not a string, the validator receives null.
                ValidationResult phoneResult = Task.Run(async () => await phoneValidator.ValidateAsync(PhoneInputField.EntryText as string)).Result;

                if (phoneResult.IsValid == false)
                {
                    PhoneInputField.ToggleError(false);
                    return false;
                }
                return true;
        }

        public void AdjustHeaderHeights() 
        {
            var grid = this.FindByName<Grid>("RegistrationGrid");
            // Only iPhones reported as notched, or simulators, get the shorter rows: 44 units for
            // row 0 of the registration grid and 15 units for row 6 of the content grid. Every
            // other device keeps the heights from the XAML.
            if (Device.RuntimePlatform == "iOS")
            {
                var deviceInfo = _deviceInfoService.GetDeviceInfo();
                var isIphoneWithNotch = deviceInfo.IsPhoneWithNotch();
                if (isIphoneWithNotch || deviceInfo.isSimulator)
                {
                    grid.RowDefinitions[0].Height = new GridLength(44);
                    ContentGrid.RowDefinitions[6].Height = new GridLength(15);
                }
            }
        }

        protected override void OnAppearing()
        {
            // Email focus is requested each time the page appears.
            _email.Focus();
            base.OnAppearing();
        }

        /// <summary>
        /// These two empty callbacks exist to satisfy IAnimationPage, so nothing happens when an
        /// animation starts or finishes.
        /// </summary>
        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }
    }
}
