/*
 * Field change states. Here blank is 1 and valid is 2, the reverse of EnumPasswordFieldStatus, so
 * the two enums cannot be converted into each other by number.
 */
namespace ALNOVEX.MobileIdentity.Views
{
    public enum FieldChangeStatus
    {
        reset,
        blank,
        valid,
        incorrect,
        changed,
        invalidPassword,
        invalidLength,
        noInternet
    }
}
