namespace ALNOVEX.Mobile.CustomerService.Models
{
    /// <summary>
    /// One version of the terms of use and whether the user has accepted it.
    /// </summary>
    public class UserAgreementDto
    {
        public int Id { get; set; }
        public string Content { get; set; }
        public bool Agreed { get; set; }
    }
}
