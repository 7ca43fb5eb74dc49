/*
 * Wrapper whose single property holds the accreditation payload from the response body.
 */
namespace ALNOVEX.Mobile.CustomerService.Services
{
    public class AccreditationResponse
    {
        public AccreditationResponseDto Accreditation { get; set; }
    }
}
