/*
 * Email change outcomes; Changed has value 0 and so is the default.
 */
namespace ALNOVEX.MobileIdentity.Models.Enums
{
    public enum EmailStatus
    {
        Changed,
        InvalidPassword,
        InvalidEmail,
        Error,
        NotAuthorized
    }
}
