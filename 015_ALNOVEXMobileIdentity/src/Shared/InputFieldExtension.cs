/*
 * An InputField with a bindable IsWrongPw flag whose change callback switches the field's error
 * display through ToggleError.
 */
using ALNOVEX.Mobile.Views.InputFieldView;
using Xamarin.Forms;

namespace ALNOVEX.MobileIdentity.Shared
{
    public class InputFieldExtension : InputField
    {
        #region Properties
        /// <summary>
        /// A two-way bindable; the callback runs only when the value actually changes, so setting
        /// the same value twice calls ToggleError once.
        /// </summary>
        public static readonly BindableProperty IsWrongPwProperty = BindableProperty.Create(
            propertyName: "IsWrongPw",
            returnType: typeof(bool),
            declaringType: typeof(InputFieldExtension),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: IsWrongPwPropertyChanged);

        #endregion

        #region Constructor

        public InputFieldExtension() { }

        #endregion

        #region Bindables
        public object IsWrongPw
        {
            get { return GetValue(IsWrongPwProperty); }
            set { SetValue(IsWrongPwProperty, value); }
        }
        #endregion
        #region "Functions"

        private static void IsWrongPwPropertyChanged(BindableObject obj, object oldVal, object newVal)
        {
            // The new value is unboxed to bool, so assigning null throws NullReferenceException
            // and any non-bool value throws InvalidCastException.
            var status = (bool)newVal;
            var result = (InputFieldExtension)obj;
            // ToggleError receives the inverse of the flag: IsWrongPw true calls
            // ToggleError(false), false calls ToggleError(true).
            if (status)
            {
                result.ToggleError(false);
            }
            else
            {
                result.ToggleError(true);
            }
        }

        #endregion
    }
}
