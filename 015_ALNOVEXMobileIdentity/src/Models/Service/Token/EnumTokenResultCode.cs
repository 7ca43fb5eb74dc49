/*
 * Token fetch result codes; Undefined has value 0, and the remaining codes name failure steps.
 */
namespace ALNOVEX.MobileIdentity.Models.Service.Token
{
    public enum EnumTokenResultCode
    {
        Undefined,
        NoRefreshTokenFound,
        FailToFindAccountInfo,
        FailToUpdateAccount,
        FailToGetToken,
        FailToRegisterAccountProperties
    }
}
