/*
 * Security question change reply with a status and a message; an unset status reads as Error.
 */
using ALNOVEX.MobileIdentity.Models.Enums;

namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class UpdateSecurityQuestionResponse : BaseResponse
    {
        public SecurityQuestionStatus Status { get; set; }

        public string Message { get; set; }
    }
}
