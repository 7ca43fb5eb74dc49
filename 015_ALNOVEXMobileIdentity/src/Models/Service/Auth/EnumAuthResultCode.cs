/*
 * Authentication result codes. Undefined has value 0, so an unset code never reads as success, and
 * biometric failures have their own codes.
 */
namespace ALNOVEX.MobileIdentity.Models.Service.Auth
{
    public enum EnumAuthResultCode
    {
        Undefined,
        Login_Success,
        BiometricIdLogin_TouchIdNotSupportedByDevice,
        BiometricIdLogin_NoUserAccountFound,
        BiometricIdLogin_TouchIdNotMatch,
        BiometricIdLogin_FallbackRequested,
        BiometricIdLogin_Canceled,
        Login_InvalidCredentials,
        Login_UnexpectedException,
        Login_LockedOutUser
    }
}
