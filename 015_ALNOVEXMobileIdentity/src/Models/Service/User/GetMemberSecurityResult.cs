/*
 * Result of reading the member's security question. It holds the stored question id, question and
 * answer, and the list of selectable questions. The parameterless constructor marks success with
 * status OK, and the other constructor records a failed call's status and HTTP code.
 */
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity;
using System.Collections.Generic;
using System.Net;

namespace ALNOVEX.MobileIdentity.Models.Service.User
{
    public class GetMemberSecurityResult : BaseResponse
    {
        public HttpStatusCode StatusCode { get; set; }
        public int Id { get; set; }
        public string Answer { get; set; }
        public string Question { get; set; }
        public IList<SecurityQuestionInfo> SecurityQuestions { get; set; }

        public GetMemberSecurityResult()
        {
            StatusCode = HttpStatusCode.OK;
        }

        public GetMemberSecurityResult(ResponseStatus response, HttpStatusCode statusCode)
        {
            // HasError depends only on this status, so a null status reads as success whatever
            // statusCode says.
            ResponseStatus = response;
            StatusCode = statusCode;

        }
    }
}
