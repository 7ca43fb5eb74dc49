/*
 * Outcomes of enforcing a new password; Error has value 0 and so is the default.
 */
namespace ALNOVEX.MobileIdentity.Models.Enums
{
    public enum EnforcePasswordStatus
    {
        Error,
        LoggedIn,
        EnforceSecurityQuestion,
        InvalidCurrentPassword,
        InvalidNewPassword,
        InvalidConfirmPassword,
        NotAuthorized,
        InvalidUser,
        NoInternet
    }
}
