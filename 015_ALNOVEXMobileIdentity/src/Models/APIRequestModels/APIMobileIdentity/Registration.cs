/*
 * Sign-up data, held by two wrappers that differ only in the property that holds it: Registration
 * or UserRegistration. Which wrapper is sent therefore decides the name under which the same
 * fields travel.
 */
namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class PostRegistration
    {
        public Registration Registration { get; set; }
    }

    public class PostuserRegistration
    {
        public Registration UserRegistration { get; set; }
    }

    public class Registration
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
    }

    /// <summary>
    /// Has nothing of its own; all its members come from BaseResponse.
    /// </summary>
    public class RegistrationResponse : BaseResponse
    {
    }
}
