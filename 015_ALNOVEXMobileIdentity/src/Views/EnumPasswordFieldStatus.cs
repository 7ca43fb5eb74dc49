/*
 * Password field states; reset has value 0, valid is 1 and blank is 2.
 */
namespace ALNOVEX.MobileIdentity.Views
{
    public enum EnumPasswordFieldStatus
    {
        reset,
        valid,
        blank,
        incorrect,
        changed,
        noInternet }
}
