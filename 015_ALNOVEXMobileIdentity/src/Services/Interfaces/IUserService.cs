/*
 * User account service contract for changing the password, reading and updating the security
 * question, and reading, updating, checking and resending the email address.
 */
using ALNOVEX.MobileIdentity.Models.Service.User;
using System.Threading.Tasks;

namespace ALNOVEX.MobileIdentity.Services.Interfaces
{
    public interface IUserService
    {
        Task<ChangePasswordResult> ChangePasswordAsync(string crtPw, string newPw, string confirmPw);
        /// <summary>
        /// The obsolete question methods are replaced by the V2 pair, which both return
        /// MemberSecurityV2Result.
        /// </summary>
        [System.Obsolete("Use GetMemberSecurityQuestionV2Async. This will be removed in next version")]
        Task<GetMemberSecurityResult> GetMemberSecurityQuestionAsync();
        [System.Obsolete("Use UpdateSecurityQuestionV2Async. This will be removed in next version")]
        Task<UpdateSecurityQuestionResult> UpdateSecurityQuestionAsync(int id, string question, string answer, string password);

        Task<GetMemberEmailAddressResult> GetEmailAddressAsync();

        Task<UpdateEmailAddressResult> UpdateMemberEmailAddress(string email, string password);

        Task<GetUserEmailStatusResult> GetUserEmailStatus();

        Task<ResendUserEmailResult> ResendUserEmailAsync();

        Task<MemberSecurityV2Result> GetMemberSecurityQuestionV2Async();

        /// <summary>
        /// Unlike the obsolete update, this method takes no question id, only the question text,
        /// answer and password.
        /// </summary>
        Task<MemberSecurityV2Result> UpdateSecurityQuestionV2Async(string question, string answer, string password);
    }
}
