/*
 * Version 2 security question reply: a status, the current question and answer, and the available
 * questions as plain strings without ids.
 */
using ALNOVEX.MobileIdentity.Models.Enums;
using System.Collections.Generic;

namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class MemberSecurityQuestionV2Response : BaseResponse
    {     
        public SecurityQuestionStatus Status { get; set; }

        public string Question { get; set; }

        public string Answer { get; set; }

        public IList<string> SecurityQuestions { get; set; }       
    }
}
