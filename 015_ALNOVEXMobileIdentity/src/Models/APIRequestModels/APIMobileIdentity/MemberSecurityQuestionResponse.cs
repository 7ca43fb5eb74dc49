/*
 * Security question reply: the current question and answer, plus the list of available questions.
 */
using System.Collections.Generic;

namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class MemberSecurityQuestionResponse : BaseResponse
    {
        public int Id { get; set; }

        public string Answer { get; set; }

        public string Question { get; set; }

        public IList<SecurityQuestionInfo> SecurityQuestions { get; set; }

        /// <summary>
        /// A null or empty list gives false, and one or more entries give true; Id, Answer and
        /// Question are not checked.
        /// </summary>
        public bool IsValid()
        {
            return SecurityQuestions != null && SecurityQuestions.Count > 0;
        }
    }

    public class SecurityQuestionInfo
    {
        public int Id { get; set; }

        public string SecurityQuestion { get; set; }
    }
}
