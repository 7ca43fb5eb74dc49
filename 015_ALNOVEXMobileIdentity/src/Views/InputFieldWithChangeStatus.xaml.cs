/*
 * A form input control that wraps a title label, a text entry, a result icon, an error label and a
 * separator line, and drives their look from a FieldChangeStatus value. Typing raises TextChanged,
 * which records the text, marks the state Pending and runs the bound FluentValidation validator.
 * The validator runs either at once or after a restartable timer, and its first error code is
 * mapped to a status. Setting FieldUpdateStatus runs FieldStatusPropertyChanged, which picks the
 * success, error or reset handler; those handlers post their UI changes to the main thread and set
 * ValidationState. Setting ValidationState back to NoValidationYet runs the reset handler, which
 * may clear the entry, and the _isClearingText flag together with IsReseting keeps that clear from
 * being validated again. Most other bindable properties copy their new value onto the inner
 * controls.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FluentValidation;
using System.Threading.Tasks;
using System.Collections.Generic;
using InputFieldView = ALNOVEX.Mobile.Views.InputFieldView;
using ALNOVEX.Mobile.Effects;

namespace ALNOVEX.MobileIdentity.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InputFieldWithChangeStatus : ContentView
    {
        /// <summary>
        /// Set only through the EntryValidator property. While it is null, typing still updates
        /// EntryText and can report blank, but no validation runs.
        /// </summary>
        private AbstractValidator<string> _entryInputValidator { get; set; }
        /// <summary>
        /// Created only when ValidationDelayDurationMs parses to a number above zero. While it is
        /// null, TextChanged validates on every keystroke with no delay.
        /// </summary>
        private System.Timers.Timer _validationDelayTimer { get; set; }
        /// <summary>
        /// Maps an error status to the text shown under the field. UnsuccessInputHandler reads it
        /// with the indexer, so each status that reaches that handler needs an entry, or a
        /// KeyNotFoundException is thrown inside the main-thread callback.
        /// </summary>
        public Dictionary<FieldChangeStatus, string> errorDics { get; set; }

        /// <summary>
        /// True only while ResetInputHandler assigns the entry text, so the TextChanged raised by
        /// that assignment can be told apart from typing.
        /// </summary>
        private bool _isClearingText;

        public InputFieldWithChangeStatus()
        {
            InitializeComponent();
        }

        // Private methods
        private async void elapsedEventHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopping first makes the timer fire once per pause instead of repeating. Elapsed is
            // raised on a thread-pool thread, so validation is posted to the main thread, where
            // the entry text and bindable properties are read.
            _validationDelayTimer.Stop();
            Device.BeginInvokeOnMainThread(async () => await ValidateAsync(InputField_Entry.Text));
        }

        public Func<string, string> GetErrorMessage { get; set; }

        // Handler of "InputFieldName" property
        public object InputFieldName
        {
            set { SetValue(InputFieldNamePropoerty, value); }
            get { return GetValue(InputFieldNamePropoerty); }
        }

        /// <summary>
        /// Uses the new name as a prefix in the AutomationId and StyleId of each inner control. For
        /// a name "Email" the entry gets "AId_Email_Field" and "SId_Email_Entry", and the title
        /// gets "AId_Email_Title".
        /// </summary>
        static void InputFieldNameChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = (InputFieldWithChangeStatus)obj;
            var oldValue = newVal.ToString();
            _this.InputField_Title.AutomationId = "AId_" + oldValue + "_Title";
            _this.InputField_Title.StyleId = "SId_" + oldValue + "_Title";
            _this.InputField_Entry.AutomationId = "AId_" + oldValue + "_Field";
            _this.InputField_Entry.StyleId = "SId_" + oldValue + "_Entry";
            _this.InputField_VResult.AutomationId = "AId_" + oldValue + "_VResult";
            _this.InputField_VResult.StyleId = "SId_" + oldValue + "_VResult";
            _this.InputField_Error.AutomationId = "AId_" + oldValue + "_Error";
            _this.InputField_Error.StyleId = "SId_" + oldValue + "_Error";
            _this.InputField_Separator.AutomationId = "AId_" + oldValue + "_Separator";
            _this.InputField_Separator.StyleId = "SId_" + oldValue + "_Separator";
        }

        // Handler of "LableText" property
        public object LabelText
        {
            set { SetValue(LabelTextPropoerty, value); }
            get { return GetValue(LabelTextPropoerty); }
        }

        static void LabelTextChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = ((InputFieldWithChangeStatus)obj);
            _this.InputField_Title.Text = newVal.ToString();
        }

        // Handler of "IsValidEntry" property
        public object IsValidEntry
        {
            set { SetValue(IsValidEntryProperty, value); }
            get { return GetValue(IsValidEntryProperty); }
        }

        // Handler of "ShouldClearFieldAfterUpdate" property
        public bool ShouldClearFieldAfterUpdate { set; get; }

        // Changed Event for FieldStatus property
        public event EventHandler FieldUpdated;

        // Handler of "FieldStatus" property
        public object FieldUpdateStatus
        {
            set { SetValue(FieldUpdateStatusProperty, value); }
            get { return GetValue(FieldUpdateStatusProperty); }
        }

        /// <summary>
        /// Routes each status. Valid marks the entry valid and shows success. Changed and
        /// noInternet reset the field and raise FieldUpdated. InvalidPassword only raises
        /// FieldUpdated, with no visual change. Reset does nothing. Every other status marks the
        /// entry invalid and shows that status's error. As a property-changed callback it runs only
        /// when the status actually differs from the previous one.
        /// </summary>
        static void FieldStatusPropertyChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = (InputFieldWithChangeStatus)obj;
            var fieldStatus = (FieldChangeStatus)newVal;
            if (fieldStatus == FieldChangeStatus.valid)
            {
                _this.IsValidEntry = true;
                _this.SuccessInputHandler();
                return;
            }
            if (fieldStatus == FieldChangeStatus.changed)
            {
                // FieldUpdated is raised only when a handler is attached.
                _this.ResetInputHandler();
                _this.FieldUpdated?.Invoke(_this, EventArgs.Empty);
                return;
            }
            if (fieldStatus == FieldChangeStatus.noInternet)
            {
                _this.ResetInputHandler();
                _this.FieldUpdated?.Invoke(_this, EventArgs.Empty);
                return;
            }
            if (fieldStatus == FieldChangeStatus.invalidPassword)
            {
                _this.FieldUpdated?.Invoke(_this, EventArgs.Empty);
                return;
            }
            if (fieldStatus != FieldChangeStatus.reset)
            {
                // IsValidEntry is cleared at once, while the error look follows later through the
                // main-thread callback.
                _this.IsValidEntry = false;
                _this.UnsuccessInputHandler();
            }
        }

        // Handler of "EntryPlaceHolder" property
        public object EntryPlaceHolder
        {
            set { SetValue(EntryPlaceHolderPropoerty, value); }
            get { return GetValue(EntryPlaceHolderPropoerty); }
        }

        static void EntryPlaceHolderChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = (InputFieldWithChangeStatus)obj;
            _this.InputField_Entry.Placeholder = newVal.ToString();
        }

        // Handler of "AutomationPropertiesName" property
        public object AutomationPropertiesName
        {
            set { SetValue(AutomationPropertiesProperty, value); }
            get { return GetValue(AutomationPropertiesProperty); }
        }

        /// <summary>
        /// Puts the entry into the accessibility tree and gives it the value as its accessible
        /// name.
        /// </summary>
        static void AutomationPropertiesNameChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = (InputFieldWithChangeStatus)obj;
            AutomationProperties.SetIsInAccessibleTree(_this.InputField_Entry, true);
            AutomationProperties.SetName(_this.InputField_Entry, newVal.ToString());
        }

        // Handler of "ErrorMessage" property
        public object ErrorMessage
        {
            set { SetValue(ErrorMessagePropoerty, value); }
            get { return GetValue(ErrorMessagePropoerty); }
        }

        static void ErrorMessageChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = (InputFieldWithChangeStatus)obj;
            _this.InputField_Error.Text = newVal.ToString();
        }

        // Handler of "EntryValidator" property
        public object EntryValidator
        {
            get { return GetValue(EntryValidatorPropoerty); }
            set { SetValue(EntryValidatorPropoerty, value); }
        }

        /// <summary>
        /// From here on, TextChanged and both ValidateAsync methods use this validator.
        /// </summary>
        static void EntryValidatorChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = (InputFieldWithChangeStatus)obj;
            _this._entryInputValidator = (AbstractValidator<string>)newVal;
        }

        // Handler of "EntryKeyboard" property
        public object EntryKeyboard
        {
            set { SetValue(EntryKeyboardPropoerty, value); }
            get { return GetValue(EntryKeyboardPropoerty); }
        }

        static void EntryKeyboardChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = (InputFieldWithChangeStatus)obj;
            // The value is lower-cased before matching, so "Email" and "EMAIL" both give the email
            // keyboard. Any unlisted text leaves Keyboard.Default.
            Keyboard keyboard = Keyboard.Default;
            switch (newVal.ToString().ToLower())
            {
                case "chat":
                    keyboard = Keyboard.Chat;
                    break;
                case "email":
                    keyboard = Keyboard.Email;
                    break;
                case "numeric":
                    keyboard = Keyboard.Numeric;
                    break;
                case "plain":
                    keyboard = Keyboard.Plain;
                    break;
                case "telephone":
                    keyboard = Keyboard.Telephone;
                    break;
                case "text":
                    keyboard = Keyboard.Text;
                    break;
                case "url":
                    keyboard = Keyboard.Url;
                    break;
            }
            _this.InputField_Entry.Keyboard = keyboard;
        }

        // Reset Status
        public bool IsReseting
        {
            get
            {
                // True only when no validation has run since the last reset and the entry is null
                // or empty. Together with _isClearingText, it identifies the TextChanged raised by
                // ResetInputHandler clearing the field.
                if ((InputFieldView.ValidationStates)ValidationState == InputFieldView.ValidationStates.NoValidationYet
                    && string.IsNullOrEmpty(InputField_Entry.Text))
                {
                    return true;
                }

                return false;
            }
        }

        // Handler of validating
        private async void InputField_Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Both conditions must hold. The flag limits the skip to the reset's own assignment,
            // and IsReseting confirms the field is empty and unvalidated, so a cleared field is
            // neither validated nor marked blank.
            if (IsReseting && _isClearingText)
                return;

            // EntryText mirrors every other change before any validation, so bindings see the raw
            // text while the result is still pending.
            this.EntryText = e.NewTextValue;

            // Only a change from some text to none counts as blank here. For example, deleting the
            // last character of "a" gives old "a" and new "", and sets blank without calling the
            // validator.
            if (!string.IsNullOrEmpty(e.OldTextValue)
                && string.IsNullOrEmpty(e.NewTextValue))
            {
                this.FieldUpdateStatus = FieldChangeStatus.blank;
                return;
            }

            if (this._entryInputValidator != null)
            {
                // Pending and a false IsValidEntry are set before any delay, so the host never
                // takes the previous result as current while validation is pending.
                this.ValidationState = InputFieldView.ValidationStates.Pending;
                this.IsValidEntry = false;
                // With no timer, each keystroke awaits validation directly. With a timer,
                // restarting it on each change makes validation run once, Interval milliseconds
                // after the last keystroke; for a delay of 500, that is 500 ms after the final
                // key.
                if (_validationDelayTimer == null)
                {
                    await ValidateAsync(e.NewTextValue);
                }
                else
                {
                    _validationDelayTimer.Stop();
                    _validationDelayTimer.Start();
                }
            }
        }

        /// <summary>
        /// Shared by the timer path and the immediate path. A valid result gives valid. A first
        /// error whose ErrorCode equals "empty" or "invalidLength", ignoring case, gives blank or
        /// invalidLength. Any other first error gives incorrect.
        /// </summary>
        private async Task ValidateAsync(string input)
        {
            // Runs on the main thread, and every status change below reaches the UI through the
            // main-thread handlers.
            var validationResult = await this._entryInputValidator.ValidateAsync(input);
            if (validationResult.IsValid)
            {
                // The status callback does not run when the status is already valid, so the
                // valid state is applied here in that case.
                if ((FieldChangeStatus)FieldUpdateStatus == FieldChangeStatus.valid)
                {
                    IsValidEntry = true;
                    SuccessInputHandler();
                }
                FieldUpdateStatus = FieldChangeStatus.valid;
                return;
            }

            if (validationResult.Errors.Count > 0)
            {
                // Only the first error counts, so the order in which the validator reports its
                // failures decides the status. If both "empty" and "invalidLength" errors appear,
                // whichever is listed first wins.
                var err = validationResult.Errors[0];

                if (string.Compare(err.ErrorCode, "empty", true) == 0)
                {
                    FieldUpdateStatus = FieldChangeStatus.blank;
                    return;
                }

                if (string.Compare(err.ErrorCode, "invalidLength", true) == 0)
                {
                    FieldUpdateStatus = FieldChangeStatus.invalidLength;
                    return;
                }

                FieldUpdateStatus = FieldChangeStatus.incorrect;
                return;
            }
            // An invalid result with no errors maps to reset, which FieldStatusPropertyChanged
            // leaves without visual change. ValidationState therefore stays Pending and
            // IsValidEntry stays false, as TextChanged set them.
            FieldUpdateStatus = FieldChangeStatus.reset;
        }


        /// <summary>
        /// Validates on demand, reading the entry's text itself. It treats null or empty as blank
        /// without calling the validator, and it does not first set Pending or clear IsValidEntry
        /// as TextChanged does.
        /// </summary>
        public async Task ValidateAsync()
        {
            if (InputField_Entry.Text == null || InputField_Entry.Text == string.Empty)
            {
                FieldUpdateStatus = FieldChangeStatus.blank;
                return;
            }

            var validationResult = await this._entryInputValidator.ValidateAsync(InputField_Entry.Text);
            if (validationResult.IsValid)
            {
                // The status callback does not run when the status is already valid, so the
                // valid state is applied here in that case.
                if ((FieldChangeStatus)FieldUpdateStatus == FieldChangeStatus.valid)
                {
                    IsValidEntry = true;
                    SuccessInputHandler();
                }
                FieldUpdateStatus = FieldChangeStatus.valid;
                return;
            }

            if (validationResult.Errors.Count > 0)
            {
                var err = validationResult.Errors[0];

                if (string.Compare(err.ErrorCode, "empty", true) == 0)
                {
                    FieldUpdateStatus = FieldChangeStatus.blank;
                    return;
                }

                if (string.Compare(err.ErrorCode, "invalidLength", true) == 0)
                {
                    FieldUpdateStatus = FieldChangeStatus.invalidLength;
                    return;
                }

                FieldUpdateStatus = FieldChangeStatus.incorrect;
                return;
            }
            // Unlike the private overload, an invalid result with no errors maps to incorrect
            // here, so the error look and message are shown.
            FieldUpdateStatus = FieldChangeStatus.incorrect;
        }

        /// <summary>
        /// Switches the icon, separator and error label between the valid and invalid looks
        /// directly. Unlike the handlers below, it runs on the caller's thread and changes neither
        /// ValidationState nor IsValidEntry. It calls ToString on the chosen image path, so that
        /// path must be set.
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

        //Handler for reset input
        protected void ResetInputHandler()
        {
            // Without ResetResultImagePath the whole reset is skipped, including the look,
            // IsValidEntry, NoValidationYet and the optional clear.
            if (ResetResultImagePath != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    InputField_Separator.Color = Color.LightGray;
                    InputField_VResult.Source = ImageSource.FromFile(ResetResultImagePath.ToString());
                    IsValidEntry = false;
                    InputField_Error.IsVisible = false;
                    InputField_Separator.Opacity = 0.2;
                    // NoValidationYet is set before the text is cleared so that IsReseting is already true
                    // when the resulting TextChanged arrives. If the state was something else,
                    // this also re-enters through ValidationStateChanged and queues one more pass.
                    // That pass stops because its assignment no longer changes the value.
                    ValidationState = InputFieldView.ValidationStates.NoValidationYet;
                    _isClearingText = true;
                    // When ShouldClearFieldAfterUpdate is false, the current text is assigned back
                    // to itself, so the entry keeps its content and only the look is reset.
                    this.InputField_Entry.Text = ShouldClearFieldAfterUpdate ? string.Empty : this.InputField_Entry.Text;
                    // Cleared right after the assignment because the entry raises TextChanged from
                    // inside the Text setter, while the flag is still true.
                    _isClearingText = false;
                });
            }
        }

        //Handler for valid input
        private void SuccessInputHandler()
        {
            // Without ValidResultImagePath nothing here runs, and ValidationState stays at
            // Pending.
            if (ValidResultImagePath != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    InputField_Separator.Color = Color.LightGray;
                    InputField_VResult.Source = ImageSource.FromFile(ValidResultImagePath.ToString());
                    IsValidEntry = true;
                    InputField_Error.IsVisible = false;
                    InputField_Separator.Opacity = 0.2;
                    ValidationState = InputFieldView.ValidationStates.Valid;
                });
            }
        }

        //Handler for invalid validations
        private void UnsuccessInputHandler()
        {
            // Without InvalidResultImagePath, no error look, message or Invalid state is applied,
            // though FieldStatusPropertyChanged has already set IsValidEntry to false.
            if (InvalidResultImagePath != null)
            {
                var status = (FieldChangeStatus)FieldUpdateStatus;
                Device.BeginInvokeOnMainThread(() =>
                {
                    InputField_Separator.Color = Color.FromHex("FF5353");
                    InputField_Separator.Opacity = 1;
                    InputField_VResult.Source = ImageSource.FromFile(InvalidResultImagePath.ToString());
                    // The key is the status that queued this callback, so a newer error status
                    // sets its own message in its own callback.
                    ErrorMessage = errorDics[status];
                    InputField_Error.IsVisible = true;
                    ValidationState = InputFieldView.ValidationStates.Invalid;
                });
            }
        }

        // Handler of "EntryIsPassword" property
        public object EntryIsPassword
        {
            set
            {
                SetValue(EntryIsPasswordPropoerty, value);
            }
            get { return GetValue(EntryIsPasswordPropoerty); }
        }

        static void EntryIsPasswordChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = (InputFieldWithChangeStatus)obj;

            var LeadEntryField = (Entry)_this.InputField_Entry;
            // Parsed from the value's text with bool.Parse, so "True" or "false" in any letter
            // case works, and any other text throws a FormatException.
            LeadEntryField.IsPassword = bool.Parse(newVal.ToString());
        }

        // Handler of "ValidationDelayDurationMs" property
        public object ValidationDelayDurationMs
        {
            set { SetValue(ValidationDelayDurationMsPropoerty, value); }
            get { return GetValue(ValidationDelayDurationMsPropoerty); }
        }

        /// <summary>
        /// Parses the delay as a double, in milliseconds. Text that is not a number throws
        /// ArgumentException. Zero or a negative number creates no timer and leaves any existing
        /// one as it was, so each positive value builds a new timer wired to elapsedEventHandler.
        /// </summary>
        static void ValidationDelayDurationMsChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = (InputFieldWithChangeStatus)obj;
            double d = 0;
            if (!Double.TryParse(newVal.ToString(), out d))
            {
                throw new ArgumentException("Invalid ValidationDelayDuration");
            }
            if (d > 0)
            {
                _this._validationDelayTimer = new System.Timers.Timer();
                _this._validationDelayTimer.Elapsed += _this.elapsedEventHandler;
                // The delay after the last keystroke before validation runs; "300" gives 300 ms.
                _this._validationDelayTimer.Interval = d;
            }
        }

        // Handler of "ValidResultImagePath" property
        public object ValidResultImagePath
        {
            set { SetValue(ValidResultImagePathPropoerty, value); }
            get { return GetValue(ValidResultImagePathPropoerty); }
        }

        // Handler of "InvalidResultImagePath" property
        public object InvalidResultImagePath
        {
            set { SetValue(InvalidResultImagePathPropoerty, value); }
            get { return GetValue(InvalidResultImagePathPropoerty); }
        }

        // Handler of "ResetResultImagePath" property
        public object ResetResultImagePath
        {
            set { SetValue(ResetResultImagePathProperty, value); }
            get { return GetValue(ResetResultImagePathProperty); }
        }

        static void ResetResultImagePathChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = (InputFieldWithChangeStatus)obj;
            // Shows the reset icon as soon as the path is set, through the implicit
            // string-to-ImageSource conversion.
            _this.InputField_VResult.Source = (ImageSource)(string)newVal;
        }

        // Handler of "EntryText" property
        public object EntryText
        {
            set { SetValue(EntryTextPropoerty, value); }
            get { return GetValue(EntryTextPropoerty); }
        }

        // Hanlder of "ValidationState" property
        public object ValidationState
        {
            set { SetValue(ValidationStatePropoerty, value); }
            get { return GetValue(ValidationStatePropoerty); }
        }

        static void ValidationStateChanged(BindableObject obj, object oldVal, object newVal)
        {
            var vState = (InputFieldView.ValidationStates)newVal;
            var _this = (InputFieldWithChangeStatus)obj;
            // Only NoValidationYet triggers a reset. Pending, Valid and Invalid are drawn by the success
            // and error handlers.
            if (vState == InputFieldView.ValidationStates.NoValidationYet)
                _this.ResetInputHandler();
        }

        // Hanlder of EntryCompleted Event
        public object EntryCompleted
        {
            set { SetValue(EntryCompletedPropoerty, value); }
            get { return GetValue(EntryCompletedPropoerty); }
        }

        static void EntryCompletedChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = (InputFieldWithChangeStatus)obj;
            // Each new value is added to the entry's Completed event, and handlers from earlier
            // values stay attached, so every assigned handler runs on completion.
            _this.InputField_Entry.Completed += (EventHandler)newVal;
        }

        // Focus state of the entry
        public bool EntryIsFocused
        {
            get
            {
                return this.InputField_Entry.IsFocused;
            }
        }


        public object EntryFocused
        {
            set { SetValue(EntryFocusedPropoerty, value); }
            get { return GetValue(EntryFocusedPropoerty); }
        }

        static void EntryFocusedChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = (InputFieldWithChangeStatus)obj;
            // As with EntryCompleted, each new value is added to the entry's Focused event, and
            // earlier handlers are not removed.
            _this.InputField_Entry.Focused += (EventHandler<FocusEventArgs>)newVal;
        }

        // Handler of "EntryReturnKeyText" property
        public object EntryReturnKeyText
        {
            set { SetValue(EntryReturnKeyTextPropoerty, value); }
            get { return GetValue(EntryReturnKeyTextPropoerty); }
        }

        static void EntryReturnKeyTextChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = (InputFieldWithChangeStatus)obj;
            // Updates only the first ReturnKeyEffect among the entry's effects. With none
            // attached, the value has no effect.
            foreach (var effect in _this.InputField_Entry.Effects)
            {
                if (effect is ReturnKeyEffect)
                {
                    (effect as ReturnKeyEffect).ReturnKeyText = newVal.ToString();
                    return;
                }
            }
        }

        public object EntryReturnKeyTextEnablesReturnKeyAutomatically
        {
            set { SetValue(EntryReturnKeyTextEnablesReturnKeyAutomaticallyPropoerty, value); }
            get { return GetValue(EntryReturnKeyTextEnablesReturnKeyAutomaticallyPropoerty); }
        }

        static void EntryReturnKeyTextEnablesReturnKeyAutomaticallyChanged(BindableObject obj, object oldVal, object newVal)
        {
            var _this = (InputFieldWithChangeStatus)obj;
            // Same search as for EntryReturnKeyText. The value is passed to the effect as its text
            // form, for example "True".
            foreach (var effect in _this.InputField_Entry.Effects)
            {
                if (effect is ReturnKeyEffect)
                {
                    (effect as ReturnKeyEffect).EnablesReturnKeyAutomatically = newVal.ToString();
                    return;
                }
            }
        }

        // Public Methods
        public void Reset()
        {
            // Does nothing when the state is already NoValidationYet, because the changed callback fires
            // only on a real change.
            ValidationState = InputFieldView.ValidationStates.NoValidationYet;
        }

        // Bindable Properties
        public static readonly BindableProperty InputFieldNamePropoerty =
            BindableProperty.Create("InputFieldName", typeof(string), typeof(InputFieldWithChangeStatus), null, BindingMode.OneWay, null, InputFieldNameChanged);

        public static readonly BindableProperty LabelTextPropoerty =
            BindableProperty.Create("LabelText", typeof(string), typeof(InputFieldWithChangeStatus), null, BindingMode.OneWay, null, LabelTextChanged);

        /// <summary>
        /// TwoWay, so a host binding receives the true or false that the status handlers and
        /// TextChanged assign.
        /// </summary>
        public static readonly BindableProperty IsValidEntryProperty =
            BindableProperty.Create("IsValidEntry", typeof(bool), typeof(bool), false, BindingMode.TwoWay, null, null);

        /// <summary>
        /// Starts at reset, so the first valid, error or changed status is a real change and runs
        /// FieldStatusPropertyChanged.
        /// </summary>
        public static readonly BindableProperty FieldUpdateStatusProperty =
            BindableProperty.Create("FieldUpdateStatus", typeof(FieldChangeStatus), typeof(InputFieldWithChangeStatus), FieldChangeStatus.reset, BindingMode.OneWay, null, FieldStatusPropertyChanged);

        public static readonly BindableProperty EntryPlaceHolderPropoerty =
            BindableProperty.Create("EntryPlaceHolder", typeof(string), typeof(InputFieldWithChangeStatus), null, BindingMode.OneWay, null, EntryPlaceHolderChanged);

        public static readonly BindableProperty AutomationPropertiesProperty =
            BindableProperty.Create("AutomationPropertiesName", typeof(string), typeof(InputFieldEx), null, BindingMode.OneWay, null, AutomationPropertiesNameChanged);

        public static readonly BindableProperty ErrorMessagePropoerty =
            BindableProperty.Create("ErrorMessage", typeof(string), typeof(InputFieldWithChangeStatus), null, BindingMode.OneWay, null, ErrorMessageChanged);
        /// <summary>
        /// Refers to the same BindableProperty object, so either name sets and reads one value.
        /// </summary>
        public static readonly BindableProperty ErrorMessageProperty = ErrorMessagePropoerty;

        public static readonly BindableProperty EntryValidatorPropoerty =
            BindableProperty.Create("EntryValidator", typeof(AbstractValidator<string>), typeof(InputFieldWithChangeStatus), null, BindingMode.OneWay, null, EntryValidatorChanged);

        public static readonly BindableProperty EntryKeyboardPropoerty =
            BindableProperty.Create("EntryValidator", typeof(string), typeof(InputFieldWithChangeStatus), "Default", BindingMode.OneWay, null, EntryKeyboardChanged);

        public static readonly BindableProperty EntryIsPasswordPropoerty =
            BindableProperty.Create("EntryIsPassword", typeof(bool), typeof(InputFieldWithChangeStatus), false, BindingMode.OneWay, null, EntryIsPasswordChanged);

        /// <summary>
        /// Declared as string; ValidationDelayDurationMsChanged parses it into the timer interval.
        /// </summary>
        public static readonly BindableProperty ValidationDelayDurationMsPropoerty =
            BindableProperty.Create("ValidationDelayDurationMs", typeof(string), typeof(InputFieldWithChangeStatus), null, BindingMode.OneWay, null, ValidationDelayDurationMsChanged);

        public static readonly BindableProperty ValidResultImagePathPropoerty =
            BindableProperty.Create("ValidResultImagePath", typeof(string), typeof(InputFieldWithChangeStatus), null, BindingMode.OneWay, null, null);

        public static readonly BindableProperty InvalidResultImagePathPropoerty =
            BindableProperty.Create("InvalidResultImagePath", typeof(string), typeof(InputFieldWithChangeStatus), null, BindingMode.OneWay, null, null);

        public static readonly BindableProperty ResetResultImagePathProperty =
            BindableProperty.Create("ResetResultImagePath", typeof(string), typeof(InputFieldWithChangeStatus), null, BindingMode.OneWay, null, ResetResultImagePathChanged);

        public static readonly BindableProperty EntryTextPropoerty =
            BindableProperty.Create("EntryText", typeof(string), typeof(InputFieldWithChangeStatus), null, BindingMode.OneWay, null, null);

        /// <summary>
        /// Starts at NoValidationYet, so a new control with an empty entry already counts as
        /// resetting, and Reset on it changes nothing.
        /// </summary>
        public static readonly BindableProperty ValidationStatePropoerty =
            BindableProperty.Create("ValidationState", typeof(InputFieldView.ValidationStates), typeof(InputFieldWithChangeStatus), InputFieldView.ValidationStates.NoValidationYet, BindingMode.OneWay, null, ValidationStateChanged);

        public static readonly BindableProperty EntryCompletedPropoerty =
            BindableProperty.Create("EntryText", typeof(EventHandler), typeof(InputFieldWithChangeStatus), null, BindingMode.OneWay, null, EntryCompletedChanged);

        public static readonly BindableProperty EntryFocusedPropoerty =
            BindableProperty.Create("EntryText", typeof(EventHandler<FocusEventArgs>), typeof(InputFieldWithChangeStatus), null, BindingMode.OneWay, null, EntryFocusedChanged);

        public static readonly BindableProperty EntryReturnKeyTextPropoerty =
            BindableProperty.Create("EntryReturnKeyText", typeof(string), typeof(InputFieldWithChangeStatus), null, BindingMode.OneWay, null, EntryReturnKeyTextChanged);

        public static readonly BindableProperty EntryReturnKeyTextEnablesReturnKeyAutomaticallyPropoerty =
            BindableProperty.Create("EntryReturnKeyTextEnablesReturnKeyAutomatically", typeof(string), typeof(InputFieldWithChangeStatus), null, BindingMode.OneWay, null, EntryReturnKeyTextEnablesReturnKeyAutomaticallyChanged);
    }
}
