/*
 * Email status reply that adds the address and the verified and enabled flags to the base
 * response.
 */
namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class GetUserEmailStatusResponse : BaseResponse
    {
        public string Email { get; set; }
        public bool Verified { get; set; }

        public bool Enabled { get; set; }
    }
}
