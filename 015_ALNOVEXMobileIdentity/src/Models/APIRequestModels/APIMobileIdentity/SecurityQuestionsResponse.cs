/*
 * Reply listing the available security questions, each with an id and its text.
 */
using System.Collections.Generic;

namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class SecurityQuestionsResponse : BaseResponse
    {
        public IList<SecurityQuestionInfo> SecurityQuestions { get; set; }
    }
}
