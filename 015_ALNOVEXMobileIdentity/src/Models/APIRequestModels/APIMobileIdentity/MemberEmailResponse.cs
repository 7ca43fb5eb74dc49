/*
 * Base response wrapping one member email record with its verified and enabled flags.
 */
namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class MemberEmailResponse : BaseResponse
    {
        public MemberEmail UserEmail { get; set; }
    }

    public class MemberEmail
    {
        public string Email { get; set; }

        public bool Verified { get; set; }

        public bool Enabled { get; set; }
    }
}
