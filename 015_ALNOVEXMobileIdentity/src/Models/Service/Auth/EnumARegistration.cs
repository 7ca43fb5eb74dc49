/*
 * Registration check outcomes; Valid has value 0 and so is the default.
 */
namespace ALNOVEX.MobileIdentity.Models.Service.Auth
{
    public enum EnumARegistration
    {
        Valid,
        Invalid,
        AlreadyExist,
        RequiredMoreInfo
    }
}
