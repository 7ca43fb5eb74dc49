/*
 * Verification reply holding an id, a token, a status string and a client id inside the base
 * response.
 */
namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class PostUserVerificationDto : BaseResponse
    {
        public UserVerificationResponse UserVerification { get; set; }
    }
    public class UserVerificationResponse
    {
        public int Id { get; set; }
        public string Token { get; set; }
        public string Status { get; set; }
        public string ClientId { get; set; }
    }
}
