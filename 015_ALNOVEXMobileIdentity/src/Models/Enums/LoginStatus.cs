/*
 * Login outcomes, from plain results to five biometric cases. Error has value 0 and is therefore
 * the default for an unset status.
 */
namespace ALNOVEX.MobileIdentity.Models.Enums
{
    public enum LoginStatus
    {
        Error,
        Invalid,
        UserLocked,
        LoggedIn,
        EnforcePassword,
        EnforceSecurityQuestion,
        NoInternet,
        BiometricLoginTouchIdNotSupportedByDevice,
        BiometricLoginNoUserAccountFound,
        BiometricLoginTouchIdNotMatch,
        BiometricLoginFallbackRequested,
        BiometricLoginCanceled
    }
}
