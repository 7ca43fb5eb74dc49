namespace ALNOVEX.Mobile.CustomerService.Models
{
    /// <summary>
    /// Envelope around the agreement returned by the user-agreement calls.
    /// </summary>
    public class UserAgreementResponse
    {
        public UserAgreementDto UserAgreement { get; set; }
    }
}
