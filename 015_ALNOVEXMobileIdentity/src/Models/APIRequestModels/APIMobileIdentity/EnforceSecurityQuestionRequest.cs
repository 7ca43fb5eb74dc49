/*
 * Request body carrying a chosen security question, its answer and a token.
 */
namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class EnforceSecurityQuestionRequest
    {
        public string SecurityQuestion { get; set; }
        public string SecurityAnswer { get; set; }
        public string Token { get; set; }
    }
}
