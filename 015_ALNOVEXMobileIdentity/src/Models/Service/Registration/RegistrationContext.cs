namespace ALNOVEX.MobileIdentity.Models.Service.Registration
{
    /// <summary>
    /// What the registration steps gather, passed from page to page as "RegistrationContext".
    /// </summary>
    public class RegistrationContext
    {
        public string Email { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string ConfirmPassword { get; set; }

        public string SecurityAnswer { get; set; }

        public string SecurityQuestion { get; set; }

        public string Token { get; set; }

        public string ClientId { get; set; }

        public string Phone { get; set; }

        public string UserCredentialCode { get; set; }

        public string CurrentPage { get; set; }
    }
}
