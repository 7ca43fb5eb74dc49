/*
 * Wraps an entry, a title label, a result image, an error label and a separator into one password
 * input whose look follows a status value. Typing goes to InputField_Entry_TextChanged, which runs
 * the bound FluentValidation validator either at once or, when a delay is set, after a restarting
 * timer fires. The result is written to PasswordStatus. The PasswordStatus change callback then
 * picks the success, reset or failure handler, each of which queues its changes to the main thread
 * and updates IsValidEntry and ValidationState. Most bindable properties pass their new value into
 * the named child controls through a static change callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using FluentValidation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALNOVEX.Mobile.Views.InputFieldView;
using ALNOVEX.MobileIdentity.Resources;
using System.Timers;
using ALNOVEX.Mobile.Views.CustomEntryView;
using ALNOVEX.Mobile.Effects;

namespace ALNOVEX.MobileIdentity.Views
{
	/// <summary>
	/// PasswordField.xaml 的代碼
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PasswordField : ContentView
	{
		#region 依賴屬性
		/// <summary>
		/// UIAutomation用
		/// </summary>
		public static readonly BindableProperty InputFieldNamePropoerty = BindableProperty.Create(
				"InputFieldName",
				typeof(string),
				typeof(PasswordField),
				null,
				propertyChanged: InputFieldNameChanged
			);

		/// <summary>
		/// Label內容
		/// </summary>
		public static readonly BindableProperty LabelTextPropoerty = BindableProperty.Create(
				"LabelText",
				typeof(string),
				typeof(PasswordField),
				null,
				propertyChanged: LabelTextChanged
			);
		/// <summary>
		/// 輸入是否合格
		/// </summary>
		public static readonly BindableProperty IsValidEntryProperty = BindableProperty.Create(
			   "IsValidEntry",
			   typeof(bool),
			   typeof(PasswordField),
			   false,
			   BindingMode.TwoWay
		   );

		/// <summary>
		/// UIAutomation用
		/// </summary>
		public static readonly BindableProperty PasswordStatusProperty = BindableProperty.Create(
				"PasswordStatus",
				typeof(EnumPasswordFieldStatus),
				typeof(PasswordField),
				EnumPasswordFieldStatus.reset,
				BindingMode.TwoWay,
				propertyChanged: PasswordStatusPropertyChanged
			);

		/// <summary>
		/// 提示文字
		/// </summary>
		public static readonly BindableProperty EntryPlaceHolderPropoerty = BindableProperty.Create(
				"EntryPlaceHolder",
				typeof(string),
				typeof(PasswordField),
				null,
				propertyChanged: EntryPlaceHolderChanged
			);

		/// <summary>
		/// UIAutomation用
		/// </summary>
		public static readonly BindableProperty AutomationPropertiesProperty = BindableProperty.Create(
				"AutomationPropertiesName",
				typeof(string),
				typeof(InputFieldEx),
				null,
				propertyChanged: AutomationPropertiesNameChanged
			);

		/// <summary>
		/// 錯誤訊息
		/// </summary>
		public static readonly BindableProperty ErrorMessagePropoerty = BindableProperty.Create(
				"ErrorMessage",
				typeof(string),
				typeof(PasswordField),
				null,
				propertyChanged: ErrorMessageChanged
			);

		/// <summary>
		/// validator
		/// </summary>
		public static readonly BindableProperty EntryValidatorPropoerty = BindableProperty.Create(
				"EntryValidator",
				typeof(AbstractValidator<string>),
				typeof(PasswordField),
				null,
				propertyChanged: EntryValidatorChanged
			);

		/// <summary>
		/// 鍵盤
		/// </summary>
		public static readonly BindableProperty EntryKeyboardPropoerty = BindableProperty.Create(
				"EntryValidator",
				typeof(string),
				typeof(PasswordField),
				"Default",
				propertyChanged: EntryKeyboardChanged
			);

		/// <summary>
		/// 是否為密碼Entry
		/// </summary>
		public static readonly BindableProperty EntryIsPasswordPropoerty = BindableProperty.Create(
				"EntryIsPassword",
				typeof(bool),
				typeof(PasswordField),
				false,
				propertyChanged: EntryIsPasswordChanged
			);

		/// <summary>
		/// 檢查等待時間，單位毫秒
		/// </summary>
		public static readonly BindableProperty ValidationDelayDurationMsPropoerty = BindableProperty.Create(
				"ValidationDelayDurationMs",
				typeof(string),
				typeof(PasswordField),
				null,
				propertyChanged: ValidationDelayDurationMsChanged
			);

		/// <summary>
		/// ResultImage_Valid
		/// </summary>
		public static readonly BindableProperty ValidResultImagePathPropoerty = BindableProperty.Create(
				"ValidResultImagePath",
				typeof(string),
				typeof(PasswordField),
				null
			);
		/// <summary>
		/// ResultImage_Invalid
		/// </summary>
		public static readonly BindableProperty InvalidResultImagePathPropoerty = BindableProperty.Create(
				"InvalidResultImagePath",
				typeof(string),
				typeof(PasswordField),
				null
			);
		/// <summary>
		/// ResultImage_Reset
		/// </summary>
		public static readonly BindableProperty ResetResultImagePathProperty = BindableProperty.Create(
				"ResetResultImagePath",
				typeof(string),
				typeof(PasswordField),
				null,
				propertyChanged: ResetResultImagePathChanged
			);

		/// <summary>
		///  Entry文字
		/// </summary>
		public static readonly BindableProperty EntryTextPropoerty = BindableProperty.Create(
				"EntryText",
				typeof(string),
				typeof(PasswordField),
				null
			);

		/// <summary>
		///  驗證狀態
		/// </summary>
		public static readonly BindableProperty ValidationStatePropoerty = BindableProperty.Create(
				"ValidationState",
				typeof(ValidationStates),
				typeof(PasswordField),
				ValidationStates.NoValidationYet
			);

		/// <summary>
		/// 按下done
		/// </summary>
		public static readonly BindableProperty EntryCompletedPropoerty = BindableProperty.Create(
				"EntryText",
				typeof(EventHandler),
				typeof(PasswordField),
				null,
				propertyChanged: EntryCompletedChanged
			);

		/// <summary>
		/// 是否被focus
		/// </summary>
		public bool EntryIsFocused
		{ get { return InputField_Entry.IsFocused; } }

		/// <summary>
		/// 是否被focus
		/// </summary>
		public static readonly BindableProperty EntryFocusedPropoerty = BindableProperty.Create(
				"EntryText",
				typeof(EventHandler<FocusEventArgs>),
				typeof(PasswordField),
				null,
				propertyChanged: EntryFocusedChanged
			);

		/// <summary>
		/// 變更return key 指標名稱
		/// </summary>
		public static readonly BindableProperty EntryReturnKeyTextPropoerty = BindableProperty.Create(
				"EntryReturnKeyText",
				typeof(string),
				typeof(PasswordField),
				null,
				propertyChanged: EntryReturnKeyTextChanged
			);
		/// <summary>
		/// 變更return key 是否在無輸入字元的狀況下，自動禁用
		/// </summary>
		public static readonly BindableProperty EntryReturnKeyTextEnablesReturnKeyAutomaticallyPropoerty
			= BindableProperty.Create(
				"EntryReturnKeyTextEnablesReturnKeyAutomatically",
				typeof(string),
				typeof(PasswordField),
				null,
				propertyChanged: EntryReturnKeyTextEnablesReturnKeyAutomaticallyChanged
				);
		#endregion

		#region Fields
		/// <summary>
		/// Maps a status to the text shown in the error label, and only incorrect carries text
		/// while the others clear the label. UnsuccessInputHandler reads it with the indexer, so
		/// any status that reaches that handler needs an entry here, or the lookup throws
		/// KeyNotFoundException.
		/// </summary>
		public Dictionary<EnumPasswordFieldStatus, string> errorDics = new Dictionary<EnumPasswordFieldStatus, string>
		{
			{EnumPasswordFieldStatus.incorrect, AppResources.ChangePassword_password_incorrect},
			{EnumPasswordFieldStatus.blank, string.Empty},
			{EnumPasswordFieldStatus.valid, string.Empty},
			{EnumPasswordFieldStatus.changed, string.Empty},
			{EnumPasswordFieldStatus.noInternet, string.Empty}
		};
		#endregion

		#region Properties
		/// <summary>
		/// Typed copy of the EntryValidator value, set by its change callback. While it is null,
		/// typing updates only EntryText and the blank case, and no validation runs.
		/// </summary>
		AbstractValidator<string> _entryInputValidator { get; set; }
		/// <summary>
		/// Created only when ValidationDelayDurationMs parses to a value above zero. While it is
		/// null, validation runs on every keystroke. Its Elapsed handler stops it first, so it
		/// fires once per pause in typing even though the timer would otherwise repeat.
		/// </summary>
		Timer _validationDelayTimer { get; set; }//.NetStandard版Timer (System.Timers.Timer)
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public PasswordField() : base()
		{
			// Builds the named child controls from the XAML. Every change callback below
			// dereferences them, so they must exist before any bindable property is set.
			InitializeComponent();
		}

		#region Friends
		/// <summary>
		/// Timer事件
		/// </summary>
		async void elapsedEventHandler(object sender, ElapsedEventArgs e)
		{
			// Stopping first keeps the repeating timer from validating again while the user is
			// idle. The next keystroke restarts it.
			_validationDelayTimer.Stop();
			// Reads the entry's current text, not the text from the keystroke that started the
			// countdown, so a burst of typing is checked once with its final value.
			await ValidateAsync(InputField_Entry.Text);
		}
		#endregion

		#region Properties
		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object InputFieldName
		{
			get { return GetValue(InputFieldNamePropoerty); }
			set { SetValue(InputFieldNamePropoerty, value); }
		}
		/// <summary>
		/// 監聽依存屬性InputFieldName資料繫結是否改變
		/// </summary>
		private static void InputFieldNameChanged(BindableObject obj, object oldVal, object newVal)
		{
			// Derives one automation id and one style id per child from a single name. For
			// example, a name of Pwd gives AId_Pwd_Title and SId_Pwd_Title for the title label.
			var field = (PasswordField)obj;
			var UIAutomationName = newVal.ToString();
			field.InputField_Title.AutomationId = "AId_" + UIAutomationName + "_Title";
			field.InputField_Title.StyleId = "SId_" + UIAutomationName + "_Title";

			// The entry's automation id ends in _Field, while its style id ends in _Entry.
			field.InputField_Entry.AutomationId = "AId_" + UIAutomationName + "_Field";
			field.InputField_Entry.StyleId = "SId_" + UIAutomationName + "_Entry";

			field.InputField_VResult.AutomationId = "AId_" + UIAutomationName + "_VResult";
			field.InputField_VResult.StyleId = "SId_" + UIAutomationName + "_VResult";

			field.InputField_Error.AutomationId = "AId_" + UIAutomationName + "_Error";
			field.InputField_Error.StyleId = "SId_" + UIAutomationName + "_Error";

			field.InputField_Separator.AutomationId = "AId_" + UIAutomationName + "_Separator";
			field.InputField_Separator.StyleId = "SId_" + UIAutomationName + "_Separator";
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object LabelText
		{
			get { return GetValue(LabelTextPropoerty); }
			set { SetValue(LabelTextPropoerty, value); }
		}
		/// <summary>
		/// 監聽依存屬性LabelText資料繫結是否改變
		/// </summary>
		private static void LabelTextChanged(BindableObject obj, object oldVal, object newVal)
		{
			((PasswordField)obj).InputField_Title.Text = newVal.ToString();
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object IsValidEntry
		{
			// Two-way bound result flag. It is cleared while a check is pending and by a reset,
			// and it is set true only on a valid status.
			get { return GetValue(IsValidEntryProperty); }
			set { SetValue(IsValidEntryProperty, value); }
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object PasswordStatus
		{
			// Two-way bound, so a page can also set a status directly. For example, setting
			// incorrect shows the incorrect message from errorDics through the same callback the
			// validator path uses.
			get { return GetValue(PasswordStatusProperty); }
			set { SetValue(PasswordStatusProperty, value); }
		}

		/// <summary>
		/// 監聽依存屬性PasswordStatus資料繫結是否改變
		/// </summary>
		private static void PasswordStatusPropertyChanged(BindableObject obj, object oldVal, object newVal)
		{
			var target = (PasswordField)obj;
			var passwordStatus = (EnumPasswordFieldStatus)newVal;
			// Valid shows success; changed and noInternet clear the field and notify listeners;
			// reset does nothing; blank, incorrect and any other value show the failure look.
			switch (passwordStatus)
			{
				case EnumPasswordFieldStatus.valid:
					// IsValidEntry is set here right away, because the handler's own update is
					// queued to the main thread and may run later.
					target.IsValidEntry = true;
					target.SuccessInputHandler();
					break;
				case EnumPasswordFieldStatus.changed:
					// Both changed and noInternet reset the field and then raise PasswordUpdated
					// to subscribers.
					target.ResetInputHandler();
					target.PasswordUpdated?.Invoke(target, EventArgs.Empty);
					break;
				case EnumPasswordFieldStatus.noInternet:
					target.ResetInputHandler();
					target.PasswordUpdated?.Invoke(target, EventArgs.Empty);
					break;
				// Reset is the default status and leaves the view untouched.
				case EnumPasswordFieldStatus.reset:
					break;

				case EnumPasswordFieldStatus.blank:
				case EnumPasswordFieldStatus.incorrect:
				default:
					// IsValidEntry is cleared at once, and the failure look, including the message
					// looked up in errorDics by this status, is queued.
					target.IsValidEntry = false;
					target.UnsuccessInputHandler();
					break;

			}
		}
		/// <summary>
		/// 是否正在重置
		/// </summary>
		public bool IsReseting
		{
			get
			{
				// True only while no validation has happened and the entry is empty.
				// ResetInputHandler leaves the field in this state, because it sets
				// NoValidationYet before it clears the text. The TextChanged raised by that
				// clearing is therefore ignored.
				if ((ValidationStates)ValidationState == ValidationStates.NoValidationYet && String.IsNullOrEmpty(InputField_Entry.Text)) { return true; }
				return false;
			}
		}
		/// <summary>
		/// 密碼欄位是否有變更
		/// </summary>
		public event EventHandler PasswordUpdated;
		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object EntryPlaceHolder
		{
			get { return GetValue(EntryPlaceHolderPropoerty); }
			set { SetValue(EntryPlaceHolderPropoerty, value); }
		}
		/// <summary>
		/// 監聽依存屬性EntryPlaceHolder資料繫結是否改變
		/// </summary>
		private static void EntryPlaceHolderChanged(BindableObject obj, object oldVal, object newVal)
		{
			((PasswordField)obj).InputField_Entry.Placeholder = newVal.ToString();
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object AutomationPropertiesName
		{
			get { return GetValue(AutomationPropertiesProperty); }
			set { SetValue(AutomationPropertiesProperty, value); }
		}

		/// <summary>
		/// 監聽依存屬性AutomationProperties資料繫結是否改變
		/// </summary>
		private static void AutomationPropertiesNameChanged(BindableObject obj, object oldVal, object newVal)
		{
			var field = (PasswordField)obj;
			// Puts the entry itself, not the whole view, into the accessibility tree and gives the
			// entry the new name.
			AutomationProperties.SetIsInAccessibleTree(field.InputField_Entry, true);
			AutomationProperties.SetName(field.InputField_Entry, newVal.ToString());
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object ErrorMessage
		{
			get { return GetValue(ErrorMessagePropoerty); }
			set { SetValue(ErrorMessagePropoerty, value); }
		}
		/// <summary>
		/// 監聽依存屬性ErrorMessage資料繫結是否改變
		/// </summary>
		private static void ErrorMessageChanged(BindableObject obj, object oldVal, object newVal)
		{
			((PasswordField)obj).InputField_Error.Text = newVal.ToString();
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object EntryValidator
		{
			// The change callback copies the value into _entryInputValidator, so the typing and
			// validation paths need no cast. Setting null turns validation off for typing.
			get { return GetValue(EntryValidatorPropoerty); }
			set { SetValue(EntryValidatorPropoerty, value); }
		}
		/// <summary>
		/// 監聽依存屬性EntryValidator資料繫結是否改變
		/// </summary>
		private static void EntryValidatorChanged(BindableObject obj, object oldVal, object newVal)
		{
			((PasswordField)obj)._entryInputValidator = (AbstractValidator<string>)newVal;
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object EntryKeyboard
		{
			get { return GetValue(EntryKeyboardPropoerty); }
			set { SetValue(EntryKeyboardPropoerty, value); }
		}
		/// <summary>
		/// 監聽依存屬性EntryKeyboard資料繫結是否改變
		/// </summary>
		private static void EntryKeyboardChanged(BindableObject obj, object oldVal, object newVal)
		{
			var field = (PasswordField)obj;
			// Starts from Keyboard.Default, so any unmatched name, including Default itself, falls
			// back to it. Names match regardless of case: Email and EMAIL both give
			// Keyboard.Email.
			var keyboard = Keyboard.Default;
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
			field.InputField_Entry.Keyboard = keyboard;
		}

		/// <summary>
		/// 抓Entry的改變值
		/// </summary>
		async void InputField_Entry_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Skips the change caused by a reset. It also skips any change that leaves the entry
			// empty while no validation has run yet.
			if (IsReseting) { return; }

			// Mirrors the text into EntryText before any early return, so bindings see every
			// change, deletions included.
			EntryText = e.NewTextValue;
			// Only a change from some text to none marks the field blank here, and validation is
			// skipped in that case. Deleting the last character of "a" is an example.
			if (!string.IsNullOrEmpty(e.OldTextValue) && string.IsNullOrEmpty(e.NewTextValue))
			{
				PasswordStatus = EnumPasswordFieldStatus.blank;
				return;
			}

			if (_entryInputValidator != null)
			{
				// Marks the check as in progress and not valid until ValidateAsync sets the
				// status.
				ValidationState = ValidationStates.Pending;
				IsValidEntry = false;
				// Without a delay timer, the check runs on every keystroke. With one, Stop then
				// Start restarts the countdown. With a 500 ms interval, typing three characters
				// 200 ms apart validates once, 500 ms after the third.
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
		/// 驗證有無Input
		/// </summary>
		async Task ValidateAsync(string input)
		{
			// Whitespace-only input counts as blank without calling the validator; three spaces
			// give blank.
			if (!string.IsNullOrWhiteSpace(input))
			{
				// A validator failure maps to blank, not incorrect, so errorDics supplies an empty
				// message in that case.
				var validResult = await _entryInputValidator.ValidateAsync(input);

				if (validResult.IsValid)
				{
					// The status callback does not run when the status is already valid, so the
					// valid state is applied here in that case.
					if ((EnumPasswordFieldStatus)PasswordStatus == EnumPasswordFieldStatus.valid)
					{
						IsValidEntry = true;
						SuccessInputHandler();
					}
					PasswordStatus = EnumPasswordFieldStatus.valid;
				}
				else
				{
					PasswordStatus = EnumPasswordFieldStatus.blank;
				}
			}
			else
			{
				PasswordStatus = EnumPasswordFieldStatus.blank;
			}
		}
		/// <summary>
		/// 由外部驗證
		/// </summary>
		public async Task ValidateAsync()
		{
			// Checks the entry's current text on demand. Unlike the private overload, it passes
			// whitespace-only text to the validator. It also skips the direct success call, so a
			// status that is already valid does not re-run the success handler.
			if (InputField_Entry.Text == null || InputField_Entry.Text == "")
			{
				PasswordStatus = EnumPasswordFieldStatus.blank;
				return;
			}

			var validResult = await _entryInputValidator.ValidateAsync(InputField_Entry.Text);
			if (validResult.IsValid)
			{
				PasswordStatus = EnumPasswordFieldStatus.valid;
			}
			else
			{
				PasswordStatus = EnumPasswordFieldStatus.blank;
			}
		}

		/// <summary>
        /// 顯示錯誤
        /// </summary>
        public void ToggleError(bool valid)
        {
            // Applies the valid or invalid look directly on the calling thread. It does not touch
            // PasswordStatus, IsValidEntry, ValidationState or ErrorMessage. ToggleError(false)
            // shows the red separator at full opacity and the error label with whatever text it
            // already holds.
            if (valid)
            {
                InputField_VResult.Source = ImageSource.FromFile(ValidResultImagePath.ToString());
                InputField_Separator.Color = Color.LightGray;
                InputField_Error.IsVisible = false;
                InputField_Separator.Opacity = 0.2;
                return;
            }
            InputField_VResult.Source = ImageSource.FromFile(InvalidResultImagePath.ToString());
            InputField_Separator.Color = Color.FromHex("FF5353");
            InputField_Separator.Opacity = 1;
            InputField_Error.IsVisible = true;
        }

		#region ValidStatus
		/// <summary>
		/// 通過驗證
		/// </summary>
		protected void SuccessInputHandler()
		{
			// Does nothing when no valid image path is set, so both the success look and
			// ValidationState.Valid depend on that path being bound. The updates are queued to the
			// main thread rather than applied in this call.
			if (ValidResultImagePath != null)
			{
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
		/// 通過重置
		/// </summary>
		protected void ResetInputHandler()
		{
			// Also skipped when no reset image path is set. Without that path, changed and
			// noInternet leave the text and the state as they were.
			if (ResetResultImagePath != null)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					InputField_Separator.Color = Color.LightGray;
					InputField_VResult.Source = ImageSource.FromFile(ResetResultImagePath.ToString());
					IsValidEntry = false;
					InputField_Error.IsVisible = false;
					InputField_Separator.Opacity = 0.2;
					// This must come before the text is cleared below, so that IsReseting is true
					// when the resulting TextChanged arrives.
					ValidationState = ValidationStates.NoValidationYet;
					InputField_Entry.Text = string.Empty;
				});
			}
		}

		/// <summary>
		/// 未通過驗證
		/// </summary>
		protected void UnsuccessInputHandler()
		{
			// Skipped when no invalid image path is set, in which case the error label and
			// ValidationState.Invalid are not applied.
			if (InvalidResultImagePath != null)
			{
				var status = (EnumPasswordFieldStatus)PasswordStatus;
				Device.BeginInvokeOnMainThread(() =>
				{
					InputField_Separator.Color = Color.FromHex("FF5353");
					InputField_Separator.Opacity = 1;
					InputField_VResult.Source = ImageSource.FromFile(InvalidResultImagePath.ToString());
					// Looks up the message by the status that queued this action, so a newer
					// status sets its own message in its own action.
					ErrorMessage = errorDics[status];
					InputField_Error.IsVisible = true;
					ValidationState = ValidationStates.Invalid;
				});
			}
		}
		#endregion

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object EntryIsPassword
		{
			// The change callback parses the value's string form, so a bool or text such as True
			// or false works. Any other text makes Boolean.Parse throw.
			get { return GetValue(EntryIsPasswordPropoerty); }
			set { SetValue(EntryIsPasswordPropoerty, value); }
		}
		/// <summary>
		/// 監聽依存屬性EntryIsPassword資料繫結是否改變
		/// </summary>
		private static void EntryIsPasswordChanged(BindableObject obj, object oldVal, object newVal)
		{
			((PasswordField)obj).InputField_Entry.IsPassword = System.Boolean.Parse(newVal.ToString());
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object ValidationDelayDurationMs
		{
			get { return GetValue(ValidationDelayDurationMsPropoerty); }
			set { SetValue(ValidationDelayDurationMsPropoerty, value); }
		}
		/// <summary>
		/// 監聽依存屬性ValidationDelayDurationMs資料繫結是否改變
		/// </summary>
		private static void ValidationDelayDurationMsChanged(BindableObject obj, object oldVal, object newVal)
		{
			var field = (PasswordField)obj;
			var _validationDelayms = (double)0;
			// Parses the string form, so 300 or 300.5 works and becomes the interval in
			// milliseconds. Text that does not parse throws ArgumentException.
			if (!Double.TryParse(newVal.ToString(), out _validationDelayms))
			{
				throw new ArgumentException("Invalid ValidationDelayDuration");
			}
			// Zero or a negative value creates no timer, so typing keeps validating immediately
			// unless an earlier value created one.
			if (_validationDelayms > 0)//計時器事件
			{
				field._validationDelayTimer = new Timer();
				field._validationDelayTimer.Elapsed += field.elapsedEventHandler;
				// Each positive value creates a new timer with this interval; 500 gives a
				// half-second pause before validation.
				field._validationDelayTimer.Interval = _validationDelayms;
			}
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object ValidResultImagePath
		{
			get { return GetValue(ValidResultImagePathPropoerty); }
			set { SetValue(ValidResultImagePathPropoerty, value); }
		}
		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object InvalidResultImagePath
		{
			get { return GetValue(InvalidResultImagePathPropoerty); }
			set { SetValue(InvalidResultImagePathPropoerty, value); }
		}
		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object ResetResultImagePath
		{
			// Its change callback shows the new path in the result image at once, using the
			// implicit conversion from string to ImageSource.
			get { return GetValue(ResetResultImagePathProperty); }
			set { SetValue(ResetResultImagePathProperty, value); }
		}
		/// <summary>
		/// 監聽依存屬性ResetResultImagePath資料繫結是否改變
		/// </summary>
		private static void ResetResultImagePathChanged(BindableObject obj, object oldVal, object newVal)
		{
			((PasswordField)obj).InputField_VResult.Source = (String)newVal;
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object EntryText
		{
			// Mirrors each text change that is not skipped during a reset. With no change
			// callback, setting it never writes back into the entry.
			get { return GetValue(EntryTextPropoerty); }
			set { SetValue(EntryTextPropoerty, value); }
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object ValidationState
		{
			// Set by the typing path and the three handlers: Pending while a check runs, then
			// Valid, Invalid or NoValidationYet. IsReseting reads it.
			get { return GetValue(ValidationStatePropoerty); }
			set { SetValue(ValidationStatePropoerty, value); }
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object EntryCompleted
		{
			// The change callback adds each new value to the entry's Completed event with +=, so
			// earlier handlers stay subscribed.
			get { return GetValue(EntryCompletedPropoerty); }
			set { SetValue(EntryCompletedPropoerty, value); }
		}
		/// <summary>
		/// 監聽依存屬性EntryCompleted資料繫結是否改變
		/// </summary>
		private static void EntryCompletedChanged(BindableObject obj, object oldVal, object newVal)
		{
			((PasswordField)obj).InputField_Entry.Completed += (EventHandler)newVal;
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object EntryFocused
		{
			// The change callback adds each new value to the entry's Focused event with +=, so
			// earlier handlers stay subscribed.
			get { return GetValue(EntryFocusedPropoerty); }
			set { SetValue(EntryFocusedPropoerty, value); }
		}
		/// <summary>
		/// 監聽依存屬性EntryFocused資料繫結是否改變
		/// </summary>
		private static void EntryFocusedChanged(BindableObject obj, object oldVal, object newVal)
		{
			((PasswordField)obj).InputField_Entry.Focused += (EventHandler<FocusEventArgs>)newVal;
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object EntryReturnKeyText
		{
			get { return GetValue(EntryReturnKeyTextPropoerty); }
			set { SetValue(EntryReturnKeyTextPropoerty, value); }
		}
		/// <summary>
		/// 監聽依存屬性EntryReturnKeyText資料繫結是否改變
		/// </summary>
		private static void EntryReturnKeyTextChanged(BindableObject obj, object oldVal, object newVal)
		{
			// Updates only the first ReturnKeyEffect on the entry. If the entry has none, the
			// value has no effect.
			var entry = ((PasswordField)obj).InputField_Entry;
			foreach (var effect in entry.Effects)
			{
				if (effect is ReturnKeyEffect)
				{
					(effect as ReturnKeyEffect).ReturnKeyText = newVal.ToString();
					break;
				}
			}
		}

		/// <summary>
		/// 觸發所有依存屬性監聽
		/// </summary>
		public object EntryReturnKeyTextEnablesReturnKeyAutomatically
		{
			get { return GetValue(EntryReturnKeyTextEnablesReturnKeyAutomaticallyPropoerty); }
			set { SetValue(EntryReturnKeyTextEnablesReturnKeyAutomaticallyPropoerty, value); }
		}
		/// <summary>
		/// 監聽依存屬性EntryReturnKeyTextEnablesReturnKeyAutomatically資料繫結是否改變
		/// </summary>
		private static void EntryReturnKeyTextEnablesReturnKeyAutomaticallyChanged(BindableObject obj, object oldVal, object newVal)
		{
			// Uses the same search as the return key text, and passes the value as text to the
			// first ReturnKeyEffect's EnablesReturnKeyAutomatically.
			var entry = ((PasswordField)obj).InputField_Entry;
			foreach (var effect in entry.Effects)
			{
				if (effect is ReturnKeyEffect)
				{
					(effect as ReturnKeyEffect).EnablesReturnKeyAutomatically = newVal.ToString();
					break;
				}
			}
		}
		#endregion
	}
}
