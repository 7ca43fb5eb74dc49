/*
 * Reply to resending the user email; it adds nothing to the base response.
 */
namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class ResendUserEmailResponse : BaseResponse
    {
    }
}
