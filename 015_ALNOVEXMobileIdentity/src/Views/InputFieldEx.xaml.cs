/*
 * A labelled text entry that checks its own input with a FluentValidation
 * AbstractValidator<string> and shows the result through an icon, a separator line and an error
 * label, and through the bindable ValidationState and IsValidEntry values. Most bindable
 * properties only copy their new value onto one of the named child views in their change
 * callbacks. Text changes go from the TextChanged callback into ValidateAsync, either at once or
 * after a restartable System.Timers.Timer delay, and the result reaches SuccessInputHandler or
 * UnsuccessInputHandler, which post all UI and state writes to the main thread. Setting
 * ValidationState to NoValidationYet, directly or through Reset, runs ResetInputHandler, which
 * empties the entry without that clearing being reported as an error. Each handler needs its
 * matching image path to be set before it does anything.
 */
using ALNOVEX.Mobile.Effects;
using FluentValidation;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ALNOVEX.Mobile.Views.InputFieldView;

namespace ALNOVEX.MobileIdentity.Views
{
    public partial class InputFieldEx : ContentView
    {
        /// <summary>
        /// Filled only by EntryValidatorChanged. While it is null, the TextChanged callback runs no
        /// validator, and only a change from non-empty to empty text is reported.
        /// </summary>
        private AbstractValidator<string> _entryInputValidator { get; set; }
        /// <summary>
        /// Created only when ValidationDelayDurationMs is set to a positive number. While it is
        /// null, every text change is validated at once on the calling thread.
        /// </summary>
        private System.Timers.Timer _validationDelayTimer { get; set; }
        /// <summary>
        /// Raised on a thread-pool thread once the delay runs out. The timer is stopped first
        /// because a System.Timers.Timer repeats by default, and without the Stop the same text
        /// would be validated again every interval. The entry's text is read at this moment, so the
        /// latest typed text is checked, not the text that started the countdown.
        /// </summary>
        private async void elapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            _validationDelayTimer.Stop();
            await ValidateAsync(InputField_Entry.Text);
        }
        /// <summary>
        /// Turns an error code, either the validator's or the literal "Empty", into the text of the
        /// error label. UnsuccessInputHandler calls it on the main thread without a null check, so
        /// it has to be assigned before the first failure is reported.
        /// </summary>
        public Func<string, string> GetErrorMessage { get; set; }
        public InputFieldEx()
        {
            InitializeComponent();
        }

        #region Bindable Properties
        public static readonly BindableProperty InputFieldNamePropoerty =
           BindableProperty.Create(
               propertyName: "InputFieldName",
               returnType: typeof(string),
               declaringType: typeof(InputFieldEx),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: InputFieldNameChanged
           );
        public object InputFieldName
        {
            get => GetValue(InputFieldNamePropoerty);
            set => SetValue(InputFieldNamePropoerty, value);
        }
        /// <summary>
        /// Builds test identifiers for all five child views from one name. For example, the name
        /// "Email" gives the title AutomationId "AId_Email_Title" and StyleId "SId_Email_Title".
        /// The entry is the one view whose two suffixes differ: AutomationId "AId_Email_Field" and
        /// StyleId "SId_Email_Entry".
        /// </summary>
        static private void InputFieldNameChanged(BindableObject obj, object oldVal, object newVal)
        {
            InputFieldEx thisInputField = (InputFieldEx)obj;
            string name = newVal.ToString();

            thisInputField.InputField_Title.AutomationId = "AId_" + name + "_Title";
            thisInputField.InputField_Title.StyleId = "SId_" + name + "_Title";

            thisInputField.InputField_Entry.AutomationId = "AId_" + name + "_Field";
            thisInputField.InputField_Entry.StyleId = "SId_" + name + "_Entry";

            thisInputField.InputField_VResult.AutomationId = "AId_" + name + "_VResult";
            thisInputField.InputField_VResult.StyleId = "SId_" + name + "_VResult";


            thisInputField.InputField_Error.AutomationId = "AId_" + name + "_Error";
            thisInputField.InputField_Error.StyleId = "SId_" + name + "_Error";

            thisInputField.InputField_Separator.AutomationId = "AId_" + name + "_Separator";
            thisInputField.InputField_Separator.StyleId = "SId_" + name + "_Separator";
        }

        public static readonly BindableProperty LabelTextPropoerty =
           BindableProperty.Create(
               propertyName: "LabelText",
               returnType: typeof(string),
               declaringType: typeof(InputFieldEx),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: LabelTextChanged
           );
        public object LabelText
        {
            get => GetValue(LabelTextPropoerty);
            set => SetValue(LabelTextPropoerty, value);
        }
        /// <summary>
        /// Shows the value as the title label's text, using its string form.
        /// </summary>
        static private void LabelTextChanged(BindableObject obj, object oldVal, object newVal)
        {
            InputFieldEx thisInputField = (InputFieldEx)obj;
            thisInputField.InputField_Title.Text = newVal.ToString();
        }

        /// <summary>
        /// Has no change callback and is written only by this class. It becomes true only in
        /// SuccessInputHandler. It is set back to false when validation is pending, when it fails
        /// and when the field is reset.
        /// </summary>
        public static readonly BindableProperty IsValidEntryProperty =
          BindableProperty.Create(
              propertyName: "IsValidEntry",
              returnType: typeof(bool),
              declaringType: typeof(bool),
              defaultValue: false,
              defaultBindingMode: BindingMode.TwoWay
          );
        public bool IsValidEntry
        {
            get => (bool)GetValue(IsValidEntryProperty);
            set => SetValue(IsValidEntryProperty, value);
        }

        public static readonly BindableProperty EntryPlaceHolderPropoerty =
           BindableProperty.Create(
               propertyName: "EntryPlaceHolder",
               returnType: typeof(string),
               declaringType: typeof(InputFieldEx),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: EntryPlaceHolderChanged
           );
        public object EntryPlaceHolder
        {
            get => GetValue(EntryPlaceHolderPropoerty);
            set => SetValue(EntryPlaceHolderPropoerty, value);
        }
        /// <summary>
        /// Copies the value to the entry's placeholder as a string.
        /// </summary>
        static private void EntryPlaceHolderChanged(BindableObject obj, object oldVal, object newVal)
        {
            InputFieldEx thisInputField = (InputFieldEx)obj;
            thisInputField.InputField_Entry.Placeholder = newVal.ToString();
        }

        public static readonly BindableProperty AutomationPropertiesProperty =
           BindableProperty.Create(
               propertyName: "AutomationPropertiesName",
               returnType: typeof(string),
               declaringType: typeof(InputFieldEx),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: AutomationPropertiesNameChanged
           );
        public object AutomationPropertiesName
        {
            get => GetValue(AutomationPropertiesProperty);
            set => SetValue(AutomationPropertiesProperty, value);
        }
        /// <summary>
        /// Puts the entry into the accessibility tree and gives it this accessible name, so
        /// assistive technology can announce the field.
        /// </summary>
        static private void AutomationPropertiesNameChanged(BindableObject obj, object oldVal, object newVal)
        {
            InputFieldEx thisInputField = (InputFieldEx)obj;
            AutomationProperties.SetIsInAccessibleTree(thisInputField.InputField_Entry, true);
            AutomationProperties.SetName(thisInputField.InputField_Entry, newVal.ToString());
        }

        public static readonly BindableProperty ErrorMessagePropoerty =
           BindableProperty.Create(
               propertyName: "ErrorMessage",
               returnType: typeof(string),
               declaringType: typeof(InputFieldEx),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: ErrorMessageChanged
           );
        /// <summary>
        /// Refers to the same BindableProperty instance as ErrorMessagePropoerty, so both names
        /// read and write one value.
        /// </summary>
        public static readonly BindableProperty ErrorMessageProperty = ErrorMessagePropoerty;
        public object ErrorMessage
        {
            get => GetValue(ErrorMessagePropoerty);
            set => SetValue(ErrorMessagePropoerty, value);
        }
        /// <summary>
        /// Sets the error label directly. Each later failure in UnsuccessInputHandler overwrites
        /// this text with the result of GetErrorMessage.
        /// </summary>
        static private void ErrorMessageChanged(BindableObject obj, object oldVal, object newVal)
        {
            InputFieldEx thisInputField = (InputFieldEx)obj;
            thisInputField.InputField_Error.Text = newVal.ToString();
        }

        public static readonly BindableProperty EntryValidatorPropoerty =
           BindableProperty.Create(
               propertyName: "EntryValidator",
               returnType: typeof(AbstractValidator<string>),
               declaringType: typeof(InputFieldEx),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: EntryValidatorChanged
           );
        public object EntryValidator
        {
            get => GetValue(EntryValidatorPropoerty);
            set => SetValue(EntryValidatorPropoerty, value);
        }
        /// <summary>
        /// Only AbstractValidator&lt;string&gt; values, or null, get through the cast. Null
        /// switches validation off for later text changes.
        /// </summary>
        static private void EntryValidatorChanged(BindableObject obj, object oldVal, object newVal)
        {
            InputFieldEx thisInputField = (InputFieldEx)obj;
            thisInputField._entryInputValidator = (AbstractValidator<string>)newVal;
        }

        public static readonly BindableProperty EntryKeyboardPropoerty =
           BindableProperty.Create(
               propertyName: "EntryValidator",
               returnType: typeof(string),
               declaringType: typeof(InputFieldEx),
               defaultValue: "Default",
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: EntryKeyboardChanged
           );
        public object EntryKeyboard
        {
            get => GetValue(EntryKeyboardPropoerty);
            set => SetValue(EntryKeyboardPropoerty, value);
        }
        /// <summary>
        /// The match ignores case, so "Email" and "EMAIL" both give Keyboard.Email. Any string not
        /// listed, including the default "Default", falls through to Keyboard.Default. The callback
        /// is not raised for the default value itself, so the entry keeps its own keyboard until
        /// this property is set.
        /// </summary>
        static private void EntryKeyboardChanged(BindableObject obj, object oldVal, object newVal)
        {
            InputFieldEx thisInputField = (InputFieldEx)obj;
            Keyboard k = Keyboard.Default;
            switch (newVal.ToString().ToLower())
            {
                case "chat":
                    k = Keyboard.Chat;
                    break;
                case "email":
                    k = Keyboard.Email;
                    break;
                case "numeric":
                    k = Keyboard.Numeric;
                    break;
                case "plain":
                    k = Keyboard.Plain;
                    break;
                case "telephone":
                    k = Keyboard.Telephone;
                    break;
                case "text":
                    k = Keyboard.Text;
                    break;
                case "url":
                    k = Keyboard.Url;
                    break;
            }
            thisInputField.InputField_Entry.Keyboard = k;
        }

        public static readonly BindableProperty EntryIsPasswordPropoerty =
           BindableProperty.Create(
               propertyName: "EntryIsPassword",
               returnType: typeof(bool),
               declaringType: typeof(InputFieldEx),
               defaultValue: false,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: EntryIsPasswordChanged
           );
        public object EntryIsPassword
        {
            get => GetValue(EntryIsPasswordPropoerty);
            set => SetValue(EntryIsPasswordPropoerty, value);
        }
        static private void EntryIsPasswordChanged(BindableObject obj, object oldVal, object newVal)
        {
            InputFieldEx thisInputField = (InputFieldEx)obj;
            // bool.Parse accepts "True" or "false" in any letter case, so a bound bool works
            // through its ToString form. Any other text throws FormatException.
            thisInputField.InputField_Entry.IsPassword = bool.Parse(newVal.ToString());
        }

        public static readonly BindableProperty ValidationDelayDurationMsPropoerty =
           BindableProperty.Create(
               propertyName: "ValidationDelayDurationMs",
               returnType: typeof(string),
               declaringType: typeof(InputFieldEx),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: ValidationDelayDurationMsChanged
           );
        public object ValidationDelayDurationMs
        {
            get => GetValue(ValidationDelayDurationMsPropoerty);
            set => SetValue(ValidationDelayDurationMsPropoerty, value);
        }
        /// <summary>
        /// The value is parsed with the current culture. For example, "500" gives a timer with a
        /// 500 ms interval. "0" or a negative number creates no timer, and text that is not a
        /// number throws ArgumentException.
        /// </summary>
        static private void ValidationDelayDurationMsChanged(BindableObject obj, object oldVal, object newVal)
        {
            InputFieldEx thisInputField = (InputFieldEx)obj;
            double currentDurationMs = 0;
            if (!double.TryParse(newVal.ToString(), out currentDurationMs))
                throw new ArgumentException("Invalid ValidationDelayDuration");
            if (currentDurationMs > 0)
            {
                // The timer is not started here. InputField_Entry_TextChanged starts or restarts
                // it on each text change that needs validating.
                thisInputField._validationDelayTimer = new System.Timers.Timer();
                thisInputField._validationDelayTimer.Elapsed += thisInputField.elapsedEventHandler;
                thisInputField._validationDelayTimer.Interval = currentDurationMs;
            }
        }

        /// <summary>
        /// Has no change callback. It is read by ToggleError and SuccessInputHandler, and while it
        /// is null SuccessInputHandler returns without changing the view or the state.
        /// </summary>
        public static readonly BindableProperty ValidResultImagePathPropoerty =
           BindableProperty.Create(
               propertyName: "ValidResultImagePath",
               returnType: typeof(string),
               declaringType: typeof(InputFieldEx),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay
           );
        public object ValidResultImagePath
        {
            get => GetValue(ValidResultImagePathPropoerty);
            set => SetValue(ValidResultImagePathPropoerty, value);
        }

        /// <summary>
        /// Has no change callback. It is read by ToggleError and UnsuccessInputHandler, and while
        /// it is null no failure is shown and ValidationState never becomes Invalid.
        /// </summary>
        public static readonly BindableProperty InvalidResultImagePathPropoerty =
           BindableProperty.Create(
               propertyName: "InvalidResultImagePath",
               returnType: typeof(string),
               declaringType: typeof(InputFieldEx),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay
           );
        public object InvalidResultImagePath
        {
            get => GetValue(InvalidResultImagePathPropoerty);
            set => SetValue(InvalidResultImagePathPropoerty, value);
        }

        public static readonly BindableProperty ResetResultImagePathProperty =
           BindableProperty.Create(
               propertyName: "ResetResultImagePath",
               returnType: typeof(string),
               declaringType: typeof(InputFieldEx),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: ResetResultImagePathChanged
           );
        public object ResetResultImagePath
        {
            get => GetValue(ResetResultImagePathProperty);
            set => SetValue(ResetResultImagePathProperty, value);
        }
        /// <summary>
        /// Shows the reset icon as soon as the path is set, before any reset happens. The cast
        /// means the value must be a string, which is then turned into an ImageSource by that
        /// type's implicit conversion from string.
        /// </summary>
        static private void ResetResultImagePathChanged(BindableObject obj, object oldVal, object newVal)
        {
            InputFieldEx thisInputField = (InputFieldEx)obj;
            thisInputField.InputField_VResult.Source = (string)newVal;
        }

        /// <summary>
        /// Has no change callback, so writing EntryText from a binding does not change what the
        /// entry shows. Only the TextChanged callback writes it, copying the entry's text out to
        /// bindings.
        /// </summary>
        public static readonly BindableProperty EntryTextPropoerty =
           BindableProperty.Create(
               propertyName: "EntryText",
               returnType: typeof(string),
               declaringType: typeof(InputFieldEx),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay
           );
        public static readonly BindableProperty EntryTextProperty = EntryTextPropoerty;
        public object EntryText
        {
            get => GetValue(EntryTextPropoerty);
            set => SetValue(EntryTextPropoerty, value);
        }

        /// <summary>
        /// The default NoValidationYet raises no change callback, so building the control does not
        /// run a reset.
        /// </summary>
        public static readonly BindableProperty ValidationStatePropoerty =
           BindableProperty.Create(
               propertyName: "ValidationState",
               returnType: typeof(ValidationStates),
               declaringType: typeof(InputFieldEx),
               defaultValue: ValidationStates.NoValidationYet,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: ValidationStateChanged
           );
        public object ValidationState
        {
            get => GetValue(ValidationStatePropoerty);
            set => SetValue(ValidationStatePropoerty, value);
        }
        /// <summary>
        /// Only NoValidationYet triggers work here. The other states are written by the handlers below to
        /// report progress, not to drive the view.
        /// </summary>
        static private void ValidationStateChanged(BindableObject obj, object oldVal, object newVal)
        {
            ValidationStates newState = (ValidationStates)newVal;
            InputFieldEx thisInputField = (InputFieldEx)obj;
            if (newState == ValidationStates.NoValidationYet)
                thisInputField.ResetInputHandler();
        }

        public static readonly BindableProperty EntryCompletedPropoerty =
           BindableProperty.Create(
               propertyName: "EntryText",
               returnType: typeof(EventHandler),
               declaringType: typeof(InputFieldEx),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: EntryCompletedChanged
           );
        public object EntryCompleted
        {
            get => GetValue(EntryCompletedPropoerty);
            set => SetValue(EntryCompletedPropoerty, value);
        }
        static private void EntryCompletedChanged(BindableObject obj, object oldVal, object newVal)
        {
            InputFieldEx thisInputField = (InputFieldEx)obj;
            // The handler is attached to the entry's Completed event rather than stored, so it
            // runs when the user finishes input with the return key.
            thisInputField.InputField_Entry.Completed += (EventHandler)newVal;
        }
        /// <summary>
        /// Read live from the entry on each access. It is not bindable, so bindings are not told
        /// when focus changes.
        /// </summary>
        public bool EntryIsFocused { get => InputField_Entry.IsFocused; }

        public static readonly BindableProperty EntryFocusedPropoerty =
           BindableProperty.Create(
               propertyName: "EntryText",
               returnType: typeof(EventHandler<FocusEventArgs>),
               declaringType: typeof(InputFieldEx),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: EntryFocusedChanged
           );
        public object EntryFocused
        {
            get => GetValue(EntryFocusedPropoerty);
            set => SetValue(EntryFocusedPropoerty, value);
        }
        static private void EntryFocusedChanged(BindableObject obj, object oldVal, object newVal)
        {
            InputFieldEx thisInputField = (InputFieldEx)obj;
            // Like EntryCompleted, the handler is attached to the entry's Focused event when it is
            // assigned.
            thisInputField.InputField_Entry.Focused += (EventHandler<FocusEventArgs>)newVal;
        }

        public static readonly BindableProperty EntryReturnKeyTextPropoerty =
           BindableProperty.Create(
               propertyName: "EntryReturnKeyText",
               returnType: typeof(string),
               declaringType: typeof(InputFieldEx),
               defaultValue: null,
               defaultBindingMode: BindingMode.TwoWay,
               propertyChanged: EntryReturnKeyTextChanged
           );
        public object EntryReturnKeyText
        {
            get => GetValue(EntryReturnKeyTextPropoerty);
            set => SetValue(EntryReturnKeyTextPropoerty, value);
        }
        /// <summary>
        /// Updates only the first ReturnKeyEffect found in the entry's Effects. If no such effect
        /// is attached, the value is dropped.
        /// </summary>
        static private void EntryReturnKeyTextChanged(BindableObject obj, object oldVal, object newVal)
        {
            InputFieldEx thisInputField = (InputFieldEx)obj;
            foreach (var effect in thisInputField.InputField_Entry.Effects)
            {
                if (effect is ReturnKeyEffect)
                {
                    ((ReturnKeyEffect)effect).ReturnKeyText = newVal.ToString();
                    return;
                }
            }
        }

        public static readonly BindableProperty EntryReturnKeyTextEnablesReturnKeyAutomaticallyPropoerty =
          BindableProperty.Create(
              propertyName: "EntryReturnKeyTextEnablesReturnKeyAutomatically",
              returnType: typeof(string),
              declaringType: typeof(InputFieldEx),
              defaultValue: null,
              defaultBindingMode: BindingMode.TwoWay,
              propertyChanged: EntryReturnKeyTextEnablesReturnKeyAutomaticallyChanged
          );
        public object EntryReturnKeyTextEnablesReturnKeyAutomatically
        {
            get => GetValue(EntryReturnKeyTextEnablesReturnKeyAutomaticallyPropoerty);
            set => SetValue(EntryReturnKeyTextEnablesReturnKeyAutomaticallyPropoerty, value);
        }
        /// <summary>
        /// Same search as EntryReturnKeyTextChanged. The value is handed to the effect as a string.
        /// </summary>
        static private void EntryReturnKeyTextEnablesReturnKeyAutomaticallyChanged(BindableObject obj, object oldVal, object newVal)
        {
            InputFieldEx thisInputField = (InputFieldEx)obj;
            foreach (var effect in thisInputField.InputField_Entry.Effects)
            {
                if (effect is ReturnKeyEffect)
                {
                    ((ReturnKeyEffect)effect).EnablesReturnKeyAutomatically = newVal.ToString();
                    return;
                }
            }
        }
        #endregion

        /// <summary>
        /// True only while a reset clears the entry. ResetInputHandler sets ValidationState to
        /// NoValidationYet before it empties the text, so the TextChanged raised by that clearing is
        /// skipped instead of reporting an "Empty" error. Typing into a reset field gives non-empty
        /// text, so that text is validated normally.
        /// </summary>
        public bool IsReseting { get => ((ValidationStates)ValidationState == ValidationStates.NoValidationYet
                            && string.IsNullOrEmpty(InputField_Entry.Text)); }

        #region Callbacks
        /// <summary>
        /// Each keystroke comes through here. The text is always copied to EntryText, and then
        /// exactly one of four things happens: the check is skipped for a reset, "Empty" is
        /// reported, validation runs at once, or the delay timer is restarted.
        /// </summary>
        private async void InputField_Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsReseting)
            {
                // The reset's own clearing still copies the empty text out to EntryText, but
                // validation is skipped so that no error appears.
                EntryText = e.NewTextValue;
                return;
            }

            EntryText = e.NewTextValue;
            // Only a change from non-empty to empty is reported as "Empty", at once, without the
            // validator or the delay. For example, "ab" to "" fails right away. A change from null
            // to "" goes on to the validator.
            if (!string.IsNullOrEmpty(e.OldTextValue) && string.IsNullOrEmpty(e.NewTextValue))
                UnsuccessInputHandler("Empty");
            else if (_entryInputValidator != null)
            {
                // The state is held at Pending and not valid for the whole delay, so bindings
                // never see the previous result while newer text is pending.
                ValidationState = ValidationStates.Pending;
                IsValidEntry = false;

                // With no timer, the check runs inline and is awaited on the thread that raised
                // TextChanged.
                if (_validationDelayTimer == null)
                    await ValidateAsync(e.NewTextValue);
                else
                {
                    // Stop then Start restarts the countdown. With a 500 ms delay, typing "a", "b"
                    // and "c" 200 ms apart gives a single validation of "abc", 500 ms after the
                    // "c".
                    _validationDelayTimer.Stop();
                    _validationDelayTimer.Start();
                }
            }
        }

        #endregion

        /// <summary>
        /// Awaits the validator and sends the outcome to one handler. When validation fails, the
        /// first failure's ErrorCode is what GetErrorMessage later receives.
        /// </summary>
        private async Task ValidateAsync(string input)
        {
            var validateResult = await _entryInputValidator.ValidateAsync(input);
            if (validateResult.IsValid)
                SuccessInputHandler();
            else
                UnsuccessInputHandler(validateResult.Errors.First()?.ErrorCode);
        }
        /// <summary>
        /// Validates the current text now, ignoring any delay, for example when a form is
        /// submitted. Null or empty text is reported as "Empty" without calling the validator, so
        /// an empty field fails even if the user never typed.
        /// </summary>
        public async Task ValidateAsync()
        {
            if (InputField_Entry.Text == null || InputField_Entry.Text == string.Empty)
                UnsuccessInputHandler("Empty");
            else
                await ValidateAsync(InputField_Entry.Text);
        }

        #region Utility Methods
        /// <summary>
        /// Changes only the icon, the separator and the visibility of the error label, on the
        /// caller's thread. ValidationState and IsValidEntry are left untouched, and so is the
        /// label's text. Both image paths are read with ToString, so the one for the branch taken
        /// must be set.
        /// </summary>
        public void ToggleError(bool valid)
        {
            if (valid)
            {
                InputField_VResult.Source = ImageSource.FromFile(ValidResultImagePath.ToString());
                InputField_Separator.Color = Color.LightGray;
                InputField_Error.IsVisible = false;
                InputField_Separator.Opacity = 0.2;
            }
            else
            {
                InputField_VResult.Source = ImageSource.FromFile(InvalidResultImagePath.ToString());
                InputField_Separator.Color = Color.FromHex("FF5353");
                InputField_Separator.Opacity = 1;
                InputField_Error.IsVisible = true;
            }
        }

        /// <summary>
        /// Returns early when ResetResultImagePath is unset, so the field is then neither cleared
        /// nor restyled. Any running delay timer is stopped first, so a pending check does not fire
        /// after the reset.
        /// </summary>
        protected void ResetInputHandler()
        {
            if (ResetResultImagePath == null)
                return;
            _validationDelayTimer?.Stop();
            Device.BeginInvokeOnMainThread(() =>
            {
                InputField_Separator.Color = Color.LightGray;
                InputField_VResult.Source = ImageSource.FromFile(ResetResultImagePath.ToString());
                InputField_Error.IsVisible = false;
                IsValidEntry = false;
                InputField_Separator.Opacity = 0.2;
                // This must come before the text is cleared on the next line (see IsReseting).
                // When Reset() started this, the state is already NoValidationYet, and a bindable property
                // raises no change for an equal value, so ResetInputHandler is not called again.
                ValidationState = ValidationStates.NoValidationYet;
                InputField_Entry.Text = string.Empty;
            });

        }
        /// <summary>
        /// Returns early when ValidResultImagePath is unset, leaving ValidationState at Pending.
        /// Otherwise it posts the valid look and sets IsValidEntry true, then ValidationState to
        /// Valid, to the main thread, because it may be called from the timer thread.
        /// </summary>
        private void SuccessInputHandler()
        {
            if (ValidResultImagePath == null)
                return;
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
        /// <summary>
        /// Each handler does nothing when its image path is unset, so ValidationState and
        /// IsValidEntry then stay as they were, for instance Pending. All UI and state changes
        /// are posted to the main thread because callers may run on the timer thread.
        /// </summary>
        private void UnsuccessInputHandler(string errorCode)
        {
            if (InvalidResultImagePath == null)
                return;
            Device.BeginInvokeOnMainThread(() =>
            {
                // GetErrorMessage runs here on the main thread, and its result replaces any text
                // set through ErrorMessage.
                InputField_Error.Text = GetErrorMessage(errorCode);
                InputField_Separator.Color = Color.FromHex("FF5353");
                InputField_Separator.Opacity = 1;
                InputField_VResult.Source = ImageSource.FromFile(InvalidResultImagePath.ToString());
                IsValidEntry = false;
                InputField_Error.IsVisible = true;
                ValidationState = ValidationStates.Invalid;
            });

        }

        /// <summary>
        /// This goes through ValidationStateChanged, so nothing happens when the state is already
        /// NoValidationYet or when ResetResultImagePath is unset.
        /// </summary>
        public void Reset()
        {
            // From any other state, this runs ResetInputHandler through ValidationStateChanged.
            ValidationState = ValidationStates.NoValidationYet;
        }
        #endregion
    }
}
