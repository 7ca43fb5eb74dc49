/*
 * Email change reply with a nested status and message. EmailStatus value 0 is Changed, so an unset
 * status reads as Changed.
 */
using ALNOVEX.MobileIdentity.Models.Enums;

namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class UpdateEmailResponse : BaseResponse
    {
        public UpdateUserEmailStatus UserEmail { get; set; }
    }
    public class UpdateUserEmailStatus
    {
        public EmailStatus Status { get; set; }

        public string Message { get; set; }
    }
}
