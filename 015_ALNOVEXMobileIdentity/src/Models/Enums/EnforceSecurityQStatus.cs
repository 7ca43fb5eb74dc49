/*
 * Outcomes of enforcing a security question; Error is the default.
 */
namespace ALNOVEX.MobileIdentity.Models.Enums
{
    public enum EnforceSecurityQStatus
    {
        Error,
        LoggedIn,
        NotAuthorized,
        InvalidAnswer,
        InvalidQuestion,
        InvalidUser,
        NoInternet
    }
}
