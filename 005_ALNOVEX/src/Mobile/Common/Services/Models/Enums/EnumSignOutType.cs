/*
 * Sign-out types; LoggedOut, not Unknown, is the default value.
 */
namespace ALNOVEX.Mobile.Common.Services.Models.Enums
{
    public enum EnumSignOutType
    {
        LoggedOut,
        TimeOut,
        Unauthorized,
        Unknown
    }
}
