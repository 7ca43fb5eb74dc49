/*
 * A reusable Xamarin.Forms labelled text-entry control that checks its text with a
 * FluentValidation string validator and shows the outcome through a result image, an error label
 * and a separator's colour and opacity. Bindable properties configure the control from XAML, and
 * their change callbacks copy each value into a named child control or into private state (the
 * validator and a delay timer). Each text change either validates at once or, when a positive
 * delay is set, restarts a timer whose elapsed handler validates the current text. Results pass
 * through two handlers that update the visuals on the main thread and set IsValidEntry and
 * ValidationState, so a bound page can read the outcome. The public ValidateAsync() lets a caller
 * force a check, for example before submitting.
 */
using System;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Effects;
using FluentValidation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.Views.InputFieldView
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InputField : ContentView
    {
        #region Fields

        /// <summary>
        /// Stays null until EntryValidator is assigned. While it is null, text changes still update
        /// EntryText and still mark an emptied field invalid, but they never reach the validator.
        /// </summary>
        private AbstractValidator<string> _entryInputValidator { get; set; }

        /// <summary>
        /// Created only when ValidationDelayDurationMs parses to a positive number. While it is
        /// null, every validated keystroke is checked immediately instead of being debounced.
        /// </summary>
        private System.Timers.Timer _validationDelayTimer { get; set; }

        #endregion


        #region Constructors

        //Constructor
		public InputField ()
		{
			// Builds the XAML-named children (InputField_Title, InputField_Entry,
			// InputField_VResult, InputField_Error, InputField_Separator) that every
			// property-changed callback below writes to.
			InitializeComponent ();
        }

        #endregion


        /// <summary>
        /// Runs the delayed validation once the delay timer elapses.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private async void elapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The timer would otherwise keep firing every interval, because System.Timers.Timer
            // repeats by default. It validates the entry's text at the moment the timer fires, not
            // the text from the keystroke that started it.
            _validationDelayTimer.Stop();
            await ValidateAsync(InputField_Entry.Text);
        }


        #region BindableProperty

        #region InputFieldName

        /// <summary>
        /// Drives the automation and style ids of all five child controls, so UI tests can find
        /// each part of this field by a per-field name.
        /// </summary>
        public static readonly BindableProperty InputFieldNamePropoerty = BindableProperty.Create(
            nameof(InputFieldName),
            typeof(string),
            typeof(InputField),
            defaultValue: null,
            propertyChanged: InputFieldNameChanged);

        public object InputFieldName
        {
            get { return GetValue(InputFieldNamePropoerty); }
            set { SetValue(InputFieldNamePropoerty, value); }
        }

        private static void InputFieldNameChanged(BindableObject obj, object oldVal, object newVal)
        {
            var view = (InputField)obj;
            var inputFieldName = newVal.ToString();

            // For example, InputFieldName "Email" gives the title AutomationId "AId_Email_Title"
            // and StyleId "SId_Email_Title". The entry is the one child whose AutomationId suffix
            // (_Field) differs from its StyleId suffix (_Entry).
            view.InputField_Title.AutomationId = $"AId_{inputFieldName}_Title";
            view.InputField_Title.StyleId = $"SId_{inputFieldName}_Title";
            view.InputField_Entry.AutomationId = $"AId_{inputFieldName}_Field";
            view.InputField_Entry.StyleId = $"SId_{inputFieldName}_Entry";
            view.InputField_VResult.AutomationId = $"AId_{inputFieldName}_VResult";
            view.InputField_VResult.StyleId = $"SId_{inputFieldName}_VResult";
            view.InputField_Error.AutomationId = $"AId_{inputFieldName}_Error";
            view.InputField_Error.StyleId = $"SId_{inputFieldName}_Error";
            view.InputField_Separator.AutomationId = $"AId_{inputFieldName}_Separator";
            view.InputField_Separator.StyleId = $"SId_{inputFieldName}_Separator";
        }

        #endregion


        #region LabelText

        /// <summary>
        /// Only copies its string form into the title label's Text.
        /// </summary>
        public static readonly BindableProperty LabelTextPropoerty = BindableProperty.Create(
            nameof(LabelText),
            typeof(string),
            typeof(InputField),
            defaultValue: null,
            propertyChanged: LabelTextChanged);

        public object LabelText
        {
            get { return GetValue(LabelTextPropoerty); }
            set { SetValue(LabelTextPropoerty, value); }
        }

        private static void LabelTextChanged(BindableObject obj, object oldVal, object newVal)
        {
            var view = (InputField)obj;
            var inputFieldLabelText = newVal.ToString();

            view.InputField_Title.Text = inputFieldLabelText;
        }

        #endregion


        #region IsValidEntry

        /// <summary>
        /// Has no callback. It is set to false at the start of each validated text change and
        /// becomes true only inside SuccessInputHandler, so it reads true only after a passed
        /// validation that has reached the main thread.
        /// </summary>
        public static readonly BindableProperty IsValidEntryProperty = BindableProperty.Create(
            nameof(IsValidEntry),
            typeof(bool),
            typeof(InputField),
            defaultValue: false);

        public object IsValidEntry
        {
            get { return GetValue(IsValidEntryProperty); }
            set { SetValue(IsValidEntryProperty, value); }
        }

        #endregion


        #region EntryPlaceHolder

        /// <summary>
        /// Copies its string form into the entry's placeholder.
        /// </summary>
        public static readonly BindableProperty EntryPlaceHolderPropoerty = BindableProperty.Create(
            nameof(EntryPlaceHolder),
            typeof(string),
            typeof(InputField),
            defaultValue: null,
            propertyChanged: EntryPlaceHolderChanged);

        public object EntryPlaceHolder
        {
            get { return GetValue(EntryPlaceHolderPropoerty); }
            set { SetValue(EntryPlaceHolderPropoerty, value); }
        }

        private static void EntryPlaceHolderChanged(BindableObject obj, object oldVal, object newVal)
        {
            var view = (InputField)obj;
            var inputFieldEntryPlaceHolder = newVal.ToString();

            view.InputField_Entry.Placeholder = inputFieldEntryPlaceHolder;
        }

        #endregion


        #region ErrorMessage

        /// <summary>
        /// Sets only the error label's text. Whether the label is shown is decided by the result
        /// handlers and ToggleError.
        /// </summary>
        public static readonly BindableProperty ErrorMessagePropoerty = BindableProperty.Create(
            nameof(ErrorMessage),
            typeof(string),
            typeof(InputField),
            defaultValue: null,
            propertyChanged: ErrorMessageChanged);

        public object ErrorMessage
        {
            get { return GetValue(ErrorMessagePropoerty); }
            set { SetValue(ErrorMessagePropoerty, value); }
        }

        private static void ErrorMessageChanged(BindableObject obj, object oldVal, object newVal)
        {
            var view = (InputField)obj;
            var inputFieldErrorMessage = newVal.ToString();

            view.InputField_Error.Text = inputFieldErrorMessage;
        }

        #endregion


        #region EntryValidator

        /// <summary>
        /// The callback caches the validator in _entryInputValidator. All validation paths read
        /// that field, not this property.
        /// </summary>
        public static readonly BindableProperty EntryValidatorPropoerty = BindableProperty.Create(
            nameof(EntryValidator),
            typeof(AbstractValidator<string>),
            typeof(InputField),
            defaultValue: null,
            propertyChanged: EntryValidatorChanged);

        public object EntryValidator
        {
            get { return GetValue(EntryValidatorPropoerty); }
            set { SetValue(EntryValidatorPropoerty, value); }
        }

        private static void EntryValidatorChanged(BindableObject obj, object oldVal, object newVal)
        {
            var view = (InputField)obj;
            var inputFieldEntryValidator = (AbstractValidator<string>)newVal;

            view._entryInputValidator = inputFieldEntryValidator;
        }

        #endregion


        #region EntryKeyboard

        /// <summary>
        /// Accepts a keyboard name as a string. The default "Default" falls through the switch
        /// below to Keyboard.Default.
        /// </summary>
        public static readonly BindableProperty EntryKeyboardPropoerty = BindableProperty.Create(
            nameof(EntryKeyboard),
            typeof(string),
            typeof(InputField),
            defaultValue: "Default",
            propertyChanged: EntryKeyboardChanged);

        public object EntryKeyboard
        {
            get { return GetValue(EntryKeyboardPropoerty); }
            set { SetValue(EntryKeyboardPropoerty, value); }
        }

        private static void EntryKeyboardChanged(BindableObject obj, object oldVal, object newVal)
        {
            var view = (InputField)obj;
            // Any name the switch does not list, including "default", leaves the entry on
            // Keyboard.Default.
            var inputFieldEntryKeyboard = Keyboard.Default;
            // Matching ignores case: "Email", "EMAIL" and "email" all select Keyboard.Email.
            switch (newVal.ToString().ToLower())
            {
                case "chat":
                    inputFieldEntryKeyboard = Keyboard.Chat;
                    break;
                case "email":
                    inputFieldEntryKeyboard = Keyboard.Email;
                    break;
                case "numeric":
                    inputFieldEntryKeyboard = Keyboard.Numeric;
                    break;
                case "plain":
                    inputFieldEntryKeyboard = Keyboard.Plain;
                    break;
                case "telephone":
                    inputFieldEntryKeyboard = Keyboard.Telephone;
                    break;
                case "text":
                    inputFieldEntryKeyboard = Keyboard.Text;
                    break;
                case "url":
                    inputFieldEntryKeyboard = Keyboard.Url;
                    break;
            }

            view.InputField_Entry.Keyboard = inputFieldEntryKeyboard;
        }

        #endregion


        #region Functions

        /// <summary>
        /// Handles text change.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private async void InputField_Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            //Whenever getting entry new text value, passing it to EntryText
            EntryText = e.NewTextValue;

            // Only the change from some text to no text goes straight to the invalid state without
            // asking the validator. For example, deleting "a" to leave "" marks the field invalid.
            // A change from "" or null to "a" takes the else branch and is validated.
            if (!string.IsNullOrEmpty(e.OldTextValue) && string.IsNullOrEmpty(e.NewTextValue))
            {
                //Run UnsuccessInputHandler on input is empty
                UnsuccessInputHandler();
            }
            else
            {
                //Validate input
                if (_entryInputValidator != null)
                {
                    // Marks the field pending and not valid before validation starts, so bound
                    // consumers never see a stale Valid result while a delayed or asynchronous
                    // check is still outstanding.
                    ValidationState = ValidationStates.Pending;
                    IsValidEntry = false;
                    // Without a delay timer, every keystroke awaits a full validation. This
                    // handler is async void, so exceptions from the validator surface on the UI
                    // event path.
                    if (_validationDelayTimer == null)
                    {
                        await ValidateAsync(e.NewTextValue);
                    }
                    else
                    {
                        // Stop then Start resets the countdown. With a 500 ms interval and
                        // keystrokes every 200 ms, validation runs once, 500 ms after the last
                        // keystroke.
                        _validationDelayTimer.Stop();
                        _validationDelayTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Checks if the entry is valid using _entryInputValidator.
        /// </summary>
        /// <returns>An async Task is this is an async method.</returns>
        /// <param name="input">Input.</param>
        private async Task ValidateAsync(string input)
        {
            //validate input
            var validationResult = await _entryInputValidator.ValidateAsync(input);

            //Toggle visibility of validation result image
            if (validationResult.IsValid)
            {
                //Run SuccessInputHandler on success
                SuccessInputHandler();
            }
            else
            {
                //Run UnsuccessInputHandler on failure
                UnsuccessInputHandler();
            }
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>The validate.</returns>
        public async Task ValidateAsync()
        {
            //If entry is empty show unsuccess handling method
            if (InputField_Entry.Text == null || InputField_Entry.Text == string.Empty)
            {
                // An empty or null field counts as invalid without calling the validator, so
                // required-field behaviour holds even if the validator would accept an empty
                // string.
                UnsuccessInputHandler();
            }
            else
            {
                //Validate input
                var validationResult = await _entryInputValidator.ValidateAsync(InputField_Entry.Text);

                //Toggle visibility of validation result image
                if (validationResult.IsValid)
                {
                    //Run SuccessInputHandler on success
                    SuccessInputHandler();
                }
                else
                {
                    //Run UnsuccessInputHandler on failure
                    UnsuccessInputHandler();
                }
            }
        }

        /// <summary>
        /// Sets the same visuals as the two handlers, but on the caller's thread and without
        /// changing IsValidEntry or ValidationState. Callers wanting those properties updated
        /// should use ValidateAsync() instead.
        /// </summary>
        public void ToggleError(bool valid)
        {
            if (valid) 
            {
                // The valid look uses a light-gray separator at opacity 0.2 and hides the error
                // label.
                InputField_VResult.Source = ImageSource.FromFile(ValidResultImagePath.ToString());
                InputField_Separator.Color = Color.LightGray;
                InputField_Error.IsVisible = false;
                InputField_Separator.Opacity = 0.2;
            }
            else 
            {
                InputField_VResult.Source = ImageSource.FromFile(InvalidResultImagePath.ToString());
                // The invalid look uses the same red and full opacity as UnsuccessInputHandler.
                // Keep the two in step if either changes.
                InputField_Separator.Color = Color.FromHex("FF5353");
                InputField_Separator.Opacity = 1;
                InputField_Error.IsVisible = true;
            }
        }

        /// <summary>
        /// Sets the Handling method for a Success validation result.
        /// </summary>
        private void SuccessInputHandler()
        {
            // When no valid-result image is set, the whole success path is skipped. IsValidEntry
            // then stays false and ValidationState stays Pending after a passed check.
            if (ValidResultImagePath != null)
            {
                // Marshals the work to the UI thread, because this handler can be reached from the
                // delay timer's Elapsed event, which does not run on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    InputField_Separator.Color = Color.LightGray;
                    InputField_VResult.Source = ImageSource.FromFile(ValidResultImagePath.ToString());
                    IsValidEntry = true;
                    InputField_Error.IsVisible = false;
                    InputField_Separator.Opacity = 0.2;
                    ValidationState = ValidationStates.Valid;
                });
            }
        }

        /// <summary>
        /// Sets the Handling method for a un-Success validation result.
        /// </summary>
        private void UnsuccessInputHandler()
        {
            // The same gate applies to failures. Without an invalid-result image, neither the
            // visuals nor the state change, and ValidationState remains Pending.
            if (InvalidResultImagePath != null)
            {
                // Updates the visuals and the state together on the UI thread, so a consumer
                // observing ValidationState.Invalid sees the red separator and the visible error
                // label in the same pass.
                Device.BeginInvokeOnMainThread(() =>
                {
                    InputField_Separator.Color = Color.FromHex("FF5353");
                    InputField_Separator.Opacity = 1;
                    InputField_VResult.Source = ImageSource.FromFile(InvalidResultImagePath.ToString());
                    IsValidEntry = false;
                    InputField_Error.IsVisible = true;
                    ValidationState = ValidationStates.Invalid;
                });
            }
        }

        #endregion


        #region EntryIsPassword

        /// <summary>
        /// The callback converts the value with bool.Parse on its string form. A bool or a string
        /// such as "True" or "false" works, and any other text throws FormatException.
        /// </summary>
        public static readonly BindableProperty EntryIsPasswordPropoerty = BindableProperty.Create(
            nameof(EntryIsPassword),
            typeof(bool),
            typeof(InputField),
            defaultValue: false,
            propertyChanged: EntryIsPasswordChanged);

        public object EntryIsPassword
        {
            get { return GetValue(EntryIsPasswordPropoerty); }
            set { SetValue(EntryIsPasswordPropoerty, value); }
        }

        private static void EntryIsPasswordChanged(BindableObject obj, object oldVal, object newVal)
        {
            var view = (InputField)obj;
            var inputFieldEntryIsPassword = bool.Parse(newVal.ToString());

            view.InputField_Entry.IsPassword = inputFieldEntryIsPassword;
        }

        #endregion


        #region ValidationDelayDuration

        /// <summary>
        /// Takes the debounce interval in milliseconds as a string, so XAML can set it as plain
        /// text.
        /// </summary>
        public static readonly BindableProperty ValidationDelayDurationMsPropoerty = BindableProperty.Create(
            nameof(ValidationDelayDurationMs),
            typeof(string),
            typeof(InputField),
            defaultValue: null,
            propertyChanged: ValidationDelayDurationMsChanged);

        public object ValidationDelayDurationMs
        {
            get => GetValue(ValidationDelayDurationMsPropoerty);
            set => SetValue(ValidationDelayDurationMsPropoerty, value);
        }

        private static void ValidationDelayDurationMsChanged(BindableObject obj, object oldVal, object newVal)
        {
            var view = (InputField)obj;
            double parsedDelayDuration = 0;
            // Text that does not parse as a double throws ArgumentException from the property
            // setter.
            if (!double.TryParse(newVal.ToString(), out parsedDelayDuration))
            {
                throw new ArgumentException("Invalid ValidationDelayDuration");
            }
            else
            {
                // Zero or a negative number leaves the current timer as it is, so the default null
                // timer keeps validation immediate. For example, "300" creates a timer with a 300
                // ms interval.
                if (parsedDelayDuration > 0)
                {
                    // Each positive value creates and wires a fresh timer, replacing the field's
                    // reference. The timer is not started here; the first text change starts it.
                    view._validationDelayTimer = new System.Timers.Timer();
                    view._validationDelayTimer.Elapsed += new System.Timers.ElapsedEventHandler(view.elapsedEventHandler);
                    view._validationDelayTimer.Interval = parsedDelayDuration;
                }
            }
        }

        #endregion


        #region ValidResultImage (Source)

        /// <summary>
        /// Has no callback. Its value is read on every successful validation and passed to
        /// ImageSource.FromFile, and while it is null, SuccessInputHandler does nothing.
        /// </summary>
        public static readonly BindableProperty ValidResultImagePathPropoerty = BindableProperty.Create(
            nameof(ValidResultImagePath),
            typeof(string),
            typeof(InputField),
            defaultValue: null);

        public object ValidResultImagePath
        {
            get { return GetValue(ValidResultImagePathPropoerty); }
            set { SetValue(ValidResultImagePathPropoerty, value); }
        }

        #endregion


        #region InvalidResultImage (Source)

        /// <summary>
        /// The invalid-result image path. While it is null, UnsuccessInputHandler does nothing,
        /// including for an emptied field.
        /// </summary>
        public static readonly BindableProperty InvalidResultImagePathPropoerty = BindableProperty.Create(
            nameof(InvalidResultImagePath),
            typeof(string),
            typeof(InputField),
            defaultValue: null);

        public object InvalidResultImagePath
        {
            get { return GetValue(InvalidResultImagePathPropoerty); }
            set { SetValue(InvalidResultImagePathPropoerty, value); }
        }

        #endregion


        #region EntryText

        /// <summary>
        /// Mirrors the entry's text and is written on every TextChanged. It has no callback, so
        /// setting it from outside does not change the entry.
        /// </summary>
        public static readonly BindableProperty EntryTextPropoerty = BindableProperty.Create(
            nameof(EntryText),
            typeof(string),
            typeof(InputField),
            defaultValue: null);

        public object EntryText
        {
            get { return GetValue(EntryTextPropoerty); }
            set { SetValue(EntryTextPropoerty, value); }
        }

        #endregion


        #region IsValidResult

        /// <summary>
        /// Starts at NoValidationYet, moves to Pending on each validated text change, and ends at
        /// Valid or Invalid once a result handler runs on the main thread.
        /// </summary>
        public static readonly BindableProperty ValidationStatePropoerty = BindableProperty.Create(
            nameof(ValidationState),
            typeof(ValidationStates),
            typeof(InputField),
            defaultValue: ValidationStates.NoValidationYet);

        public object ValidationState
        {
            get { return GetValue(ValidationStatePropoerty); }
            set { SetValue(ValidationStatePropoerty, value); }
        }

        #endregion


        #region EntryCompleted

        /// <summary>
        /// Lets XAML attach a handler to the entry's Completed event through a binding.
        /// </summary>
        public static readonly BindableProperty EntryCompletedPropoerty = BindableProperty.Create(
            nameof(EntryCompleted),
            typeof(EventHandler),
            typeof(InputField),
            defaultValue: null,
            propertyChanged: EntryCompletedChanged);

        public object EntryCompleted
        {
            get { return GetValue(EntryCompletedPropoerty); }
            set { SetValue(EntryCompletedPropoerty, value); }
        }

        private static void EntryCompletedChanged(BindableObject obj, object oldVal, object newVal)
        {
            var view = (InputField)obj;

            // Adds the new handler; the previous one in oldVal stays subscribed.
            view.InputField_Entry.Completed += (EventHandler)newVal;
        }

        #endregion


        #region EntryIsFocused

        /// <summary>
        /// A plain read-only pass-through, not bindable, so bindings are not notified when focus
        /// changes.
        /// </summary>
        public bool EntryIsFocused => InputField_Entry.IsFocused;

        #endregion


        #region EntryFocused

        public static readonly BindableProperty EntryFocusedPropoerty = BindableProperty.Create(
            nameof(EntryFocused),
            typeof(EventHandler<FocusEventArgs>),
            typeof(InputField),
            defaultValue: null,
            propertyChanged: EntryFocusedChanged);

        public object EntryFocused
        {
            get { return GetValue(EntryFocusedPropoerty); }
            set { SetValue(EntryFocusedPropoerty, value); }
        }

        private static void EntryFocusedChanged(BindableObject obj, object oldVal, object newVal)
        {
            var view = (InputField)obj;

            // Adds the new handler to the entry's Focused event; the handler in oldVal stays
            // subscribed.
            view.InputField_Entry.Focused += (EventHandler<FocusEventArgs>)newVal;
        }
        #endregion


        #region EntryReturnKeyText

        public static readonly BindableProperty EntryReturnKeyTextPropoerty = BindableProperty.Create(
            nameof(EntryReturnKeyText),
            typeof(string),
            typeof(InputField),
            defaultValue: null,
            propertyChanged: EntryReturnKeyTextChanged);

        public object EntryReturnKeyText
        {
            get { return GetValue(EntryReturnKeyTextPropoerty); }
            set { SetValue(EntryReturnKeyTextPropoerty, value); }
        }

        private static void EntryReturnKeyTextChanged(BindableObject obj, object oldVal, object newVal)
        {
            var view = (InputField)obj;

            // Only the first ReturnKeyEffect on the entry is updated. If the entry has no such
            // effect, the value is silently ignored.
            foreach (Effect entryEffect in view.InputField_Entry.Effects)
            {
                if (entryEffect is ReturnKeyEffect)
                {
                    (entryEffect as ReturnKeyEffect).ReturnKeyText = newVal.ToString();

                    break;
                }
            }
        }

        #endregion


        #region EntryReturnKeyTextEnablesReturnKeyAutomatically

        /// <summary>
        /// The value is passed to the effect as a string, not converted to a bool here.
        /// </summary>
        public static readonly BindableProperty EntryReturnKeyTextEnablesReturnKeyAutomaticallyPropoerty = BindableProperty.Create(
            nameof(EntryReturnKeyTextEnablesReturnKeyAutomatically),
            typeof(string),
            typeof(InputField),
            defaultValue: null,
            propertyChanged: EntryReturnKeyTextEnablesReturnKeyAutomaticallyChanged);

        public object EntryReturnKeyTextEnablesReturnKeyAutomatically
        {
            get { return GetValue(EntryReturnKeyTextEnablesReturnKeyAutomaticallyPropoerty); }
            set { SetValue(EntryReturnKeyTextEnablesReturnKeyAutomaticallyPropoerty, value); }
        }

        private static void EntryReturnKeyTextEnablesReturnKeyAutomaticallyChanged(BindableObject obj, object oldVal, object newVal)
        {
            var view = (InputField)obj;

            // Uses the same first-ReturnKeyEffect lookup as EntryReturnKeyTextChanged, and
            // likewise does nothing when no such effect is attached.
            foreach (Effect entryEffect in view.InputField_Entry.Effects)
            {
                if (entryEffect is ReturnKeyEffect)
                {
                    (entryEffect as ReturnKeyEffect).EnablesReturnKeyAutomatically = newVal.ToString();

                    break;
                }
            }
        }

        #endregion


        #endregion
    }
}
