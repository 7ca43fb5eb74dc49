/*
 * Validation states; NoValidationYet is the default value.
 */
namespace ALNOVEX.Mobile.Views.InputFieldView
{
    public enum ValidationStates
    {
        NoValidationYet, Pending, Invalid, Valid, 
    }
}
