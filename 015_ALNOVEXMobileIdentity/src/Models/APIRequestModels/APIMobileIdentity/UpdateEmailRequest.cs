/*
 * Email change request wrapping the current address, the new address and the password under
 * UserEmail.
 */
namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class UpdateEmailRequest
    {
        public UpdateUserEmail UserEmail { get; set; }
    }
    public class UpdateUserEmail
    {
        public string Email { get; set; }

        public string NewEmail { get; set; }

        public string Password { get; set; }
    }
}
