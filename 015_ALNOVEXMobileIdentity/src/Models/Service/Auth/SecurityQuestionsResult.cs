/*
 * Wraps the security questions the server offers, plus the HTTP status. The parameterless form
 * assumes OK, and the failure form stores the ResponseStatus and code while leaving
 * SecurityQuestions null.
 */
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity;
using System.Collections.Generic;
using System.Net;

namespace ALNOVEX.MobileIdentity.Models.Service.Auth
{
    public class SecurityQuestionsResult : BaseResponse
    {
        public HttpStatusCode StatusCode { get; set; }

        public IList<SecurityQuestionInfo> SecurityQuestions { get; set; }

        public SecurityQuestionsResult()
        {
            StatusCode = HttpStatusCode.OK;
        }

        public SecurityQuestionsResult(ResponseStatus response, HttpStatusCode statusCode)
        {
            ResponseStatus = response;
            StatusCode = statusCode;
        }
    }
}
