/*
 * Runs the first registration page, which collects a first and last name and then hands focus to a
 * date-of-birth picker. The constructor must build the XAML controls first, then pull each name
 * field's inner entry, because the event wiring, return-key chaining and header sizing all use
 * those entries and grids. Each name field shows the configured blank-name message whenever its
 * text is cleared, when Next is pressed while it is invalid, or, on Android only, when it loses
 * focus while invalid. Pressing Return moves focus from first name to last name to the date
 * picker, and tapping the EULA link publishes a navigation event to the terms page.
 */
using System;
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Views.CustomEntryView;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.MobileIdentity.Models.Events;
using ALNOVEX.MobileIdentity.Shared;
using FormsControls.Base;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.MobileIdentity.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPageOne : ContentPage, IAnimationPage
    {
        private const string BlankFieldErrorMessage = "Oops! {0} cannot be blank.";


        private IDeviceInfoService _deviceInfoService { get; }

        private IEventAggregator _eventAggregator { get; set; }

        private CustomEntry _firstName { get; set; }

        private CustomEntry _lastName { get; set; }

        public IIdentityModuleConfig _identityModuleConfig { get; set; }

        /// <summary>
        /// Each read builds a new slide-in-from-the-right animation of standard length, so callers
        /// never share one instance.
        /// </summary>
        public IPageAnimation PageAnimation{

			get{
			   return new SlidePageAnimation
                {
                    Subtype = AnimationSubtype.FromRight,
                    Duration = AnimationDuration.Standard,
                };
            }
        }

        public RegistrationPageOne(IEventAggregator eventAggregator, IDeviceInfoService deviceInfoService, IIdentityModuleConfig identityModuleConfig)
        {
            _deviceInfoService = deviceInfoService;
            _eventAggregator = eventAggregator;
            _identityModuleConfig = identityModuleConfig;

            // Must come before the lines below, which reach controls that only exist once the XAML
            // has been loaded.
            InitializeComponent();

            // Binds to FirstName and LastName on whatever BindingContext the page is later given,
            // since none is set here.
            FirstNameInputField.SetBinding(InputFieldEx.EntryTextPropoerty, "FirstName");
            LastNameInputField.SetBinding(InputFieldEx.EntryTextPropoerty, "LastName");

            // The fields call these delegates to turn an error code into the text they display.
            FirstNameInputField.GetErrorMessage = GetFirstNameErrorMessage;
            LastNameInputField.GetErrorMessage = GetLastNameErrorMessage;

            // Gets the inner entry named "InputField_Entry", so it must run before SetContent and
            // AdjustHeaderHeights, which use _firstName and _lastName.
            _firstName = FirstNameInputField.Entry("InputField_Entry");
            _firstName.TextChanged += FirstNameTextChangedHandler;
            _firstName.Unfocused += _firstName_Unfocused;
            _lastName = LastNameInputField.Entry("InputField_Entry");
            _lastName.Unfocused += _lastName_Unfocused;
            _lastName.TextChanged += LastNameTextChangeHandler;
			SetContent();
            AdjustHeaderHeights();

            // Starts both fields with the Invisible_Check.png image on their result indicator.
            FirstNameInputField.Content.FindByName<Image>("InputField_VResult").Source = ImageSource.FromFile("Invisible_Check.png");
            LastNameInputField.Content.FindByName<Image>("InputField_VResult").Source = ImageSource.FromFile("Invisible_Check.png");

        }

        async void _lastName_Unfocused(object sender, FocusEventArgs e)
        {
            // Android only: when the last-name field loses focus while invalid, its message is set
            // before validation runs, so the field has text to show.
            if(Device.RuntimePlatform =="Android" && LastNameInputField.IsValidEntry == false)
            {
                LastNameInputField.ErrorMessage = _identityModuleConfig.CustomTextService.LastNameErrorMessage;
                await LastNameInputField.ValidateAsync();
            }

        }

        async void _firstName_Unfocused(object sender, FocusEventArgs e)
        {
            if(Device.RuntimePlatform == "Android" && FirstNameInputField.IsValidEntry == false)
            {
                FirstNameInputField.ErrorMessage = _identityModuleConfig.CustomTextService.FirstNameErrorMessage;
                await FirstNameInputField.ValidateAsync();
            }
        }


        public void SetContent()
        {
            _firstName.ReturnType = ReturnType.Next;
            _lastName.ReturnType = ReturnType.Next;

            _firstName.Completed += Handle_Firstname_Completed;
            _lastName.Completed += Handle_Lastname_Completed;

            RegistrationGrid.FindByName<Grid>("RegistrationGrid");

            var date_of_birth_tapGestureRecognizer = new TapGestureRecognizer();

            date_of_birth_tapGestureRecognizer.Tapped += (sender, e) =>
            {
                DateOfBirthDatePicker.Focus();
            };

            NextButton.Pressed += NextButton_Pressed;
        }
        /// <summary>
        /// Sets the message only when the text becomes empty and never clears it, so the last
        /// message stays until validation replaces it.
        /// </summary>
        void FirstNameTextChangedHandler(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(_firstName.Text))
            {
                FirstNameInputField.ErrorMessage = _identityModuleConfig.CustomTextService.FirstNameErrorMessage;
            }
        }
        void LastNameTextChangeHandler(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(_lastName.Text))
            {
                LastNameInputField.ErrorMessage = _identityModuleConfig.CustomTextService.LastNameErrorMessage;
            }
        }

        /// <summary>
        /// The two checks are separate rather than else-linked, so one press can show errors on
        /// both fields, with first-name validation awaited before last-name validation starts.
        /// </summary>
        async void NextButton_Pressed(object sender, System.EventArgs e)
        {
            if (FirstNameInputField.IsValidEntry == false )
            {
                FirstNameInputField.ErrorMessage = _identityModuleConfig.CustomTextService.FirstNameErrorMessage;
                await FirstNameInputField.ValidateAsync();
            }
            if (LastNameInputField.IsValidEntry == false)
            {
                LastNameInputField.ErrorMessage = _identityModuleConfig.CustomTextService.LastNameErrorMessage;
                await LastNameInputField.ValidateAsync();
            }        
        }

        /// <summary>
        /// Only the "Empty" code has a message: "Empty" gives the configured first-name text, and
        /// any other code gives an empty string.
        /// </summary>
        private string GetFirstNameErrorMessage(string errorCode)
        {
            if (errorCode == "Empty")
            {
                return _identityModuleConfig.CustomTextService.FirstNameErrorMessage;
            }
            return string.Empty;
        }

        private string GetLastNameErrorMessage(string errorCode)
        {
            if (errorCode == "Empty")
            {
                return _identityModuleConfig.CustomTextService.LastNameErrorMessage;
            }
            return string.Empty;
        }

        /// <summary>
        /// Posts the focus call to the main thread, so this can be called from code that is not on
        /// the UI thread.
        /// </summary>
        public void FocusDatePicker(){
            Device.BeginInvokeOnMainThread(() =>
            {
                DateOfBirthDatePicker.Focus();
            });
        }

        public void OnTappedNavigateToEula(object sender, System.EventArgs e)
        {
            // Only publishes the event; whichever subscriber handles NavigateEvent performs the
            // move to "TermsPage".
            _eventAggregator.GetEvent<NavigateEvent>().Publish(new NavigateEventArgs(){pageName = "TermsPage"});
        }
        public void AdjustHeaderHeights()
        {
            var root = RegistrationGrid.FindByName<Grid>("RegistrationGrid");
            // Runs only on iOS, and only for notched phones or the simulator: the top row becomes
            // 44 high and ContentGrid's seventh row becomes 15. All other devices keep the heights
            // set in XAML.
            if(Device.RuntimePlatform == Device.iOS){
                var deviceInfo = _deviceInfoService.GetDeviceInfo();
                if (deviceInfo.IsPhoneWithNotch() || deviceInfo.isSimulator)
                {
                    root.RowDefinitions[0].Height = 44;
                    ContentGrid.RowDefinitions[6].Height = 15;
                }
            }
        }

        /// <summary>
        /// Return-key chain: first name goes to last name, then last name goes to the date picker.
        /// </summary>
        void Handle_Firstname_Completed(object sender, System.EventArgs e)
        {
            _lastName.Focus();
        }

        void Handle_Lastname_Completed(object sender, System.EventArgs e)
        {
            DateOfBirthDatePicker.Focus();
        }
        protected override void OnAppearing()
        {
            // Focuses the first-name entry each time the page appears, before the base handler
            // runs.
            _firstName.Focus();
            base.OnAppearing();
        }

        /// <summary>
        /// Both animation callbacks are required by IAnimationPage and are left empty.
        /// </summary>
        public void OnAnimationStarted(bool isPopAnimation)
        {
        }

        public void OnAnimationFinished(bool isPopAnimation)
        {
        }
    }
}
