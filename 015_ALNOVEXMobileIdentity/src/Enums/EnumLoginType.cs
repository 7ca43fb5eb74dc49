/*
 * Lists the ways a user can sign in; Credential has value 0 and so is the default.
 */
namespace ALNOVEX.MobileIdentity.Enums
{
    public enum EnumLoginType
    {
        Credential,
        BiometricId,
        Password
    }
}
