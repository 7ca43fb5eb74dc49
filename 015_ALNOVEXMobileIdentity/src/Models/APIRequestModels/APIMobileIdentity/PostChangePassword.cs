/*
 * Change-password request, its outcome codes, and the reply that carries one of those codes with a
 * message.
 */
namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class PostChangePassword
    {
        public string currentPassword { get; set; }

        public string newPassword { get; set; }

        public string confirmPassword { get; set; }
    }

    /// <summary>
    /// Changed has value 0, so a reply with no status set reads as Changed.
    /// </summary>
    public enum EnumChangePasswordStatus
    {
        Changed,
        InvalidCurrentPassword,
        InvalidNewPassword,
        InvalidConfirmPassword,
        Error
    }

    public class ChangePasswordResponse : BaseResponse
    {
        public EnumChangePasswordStatus status { get; set; }

        public string message { get; set; }
    }
}
