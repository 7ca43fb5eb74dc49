namespace ALNOVEX.Mobile.CustomerService.Models
{
    /// <summary>
    /// Body of the agreement update sent when the user accepts.
    /// </summary>
    public class PutUserAgreementRequest
    {
        public int UserAgreementId { get; set; }
        public UserAgreementDto UserAgreement { get; set; }
    }
}
