namespace ALNOVEX.Mobile.CustomerService.Models
{
    /// <summary>
    /// The privacy statement text (HTML fragment) from the content API.
    /// </summary>
    public class PrivacyStatmentResponse
    {
        public string PrivacyStementText { get; set; }
    }
}
