/*
 * Security question change request wrapping the answer, password, question text and a numeric
 * question id under MemberSecurityQuestion.
 */
namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class UpdateSecurityQuestionRequest
    {
        public MemberSecurityQuestion MemberSecurityQuestion { get; set; }
    }

    public class MemberSecurityQuestion
    {
        public string Answer { get; set; }

        public string Password { get; set; }

        public string Question { get; set; }

        public int QuestionId { get; set; }
    }
}
