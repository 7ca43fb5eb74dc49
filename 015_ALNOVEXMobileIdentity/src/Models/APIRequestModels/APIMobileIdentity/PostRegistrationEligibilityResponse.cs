/*
 * Eligibility reply wrapping an id, a user credential code and a client id inside the base
 * response.
 */
namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class PostRegistrationEligibilityResponseDto : BaseResponse
    {
        public RegistrationEligibilityResponse RegistrationEligibility { get; set; }
    }
    public class RegistrationEligibilityResponse
    {
        public int Id { get; set; }
        public string UserCredentialCode { get; set; }
        public string ClientId { get; set; }
    }
}
