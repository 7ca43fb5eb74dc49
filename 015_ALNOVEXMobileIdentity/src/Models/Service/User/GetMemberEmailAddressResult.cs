/*
 * Result of reading the member's email. The parameterless constructor marks success with status
 * OK, and the other constructor carries the error status and HTTP code of a failed call.
 */
using ALNOVEX.Mobile.Common.Services.Models;
using System.Net;

namespace ALNOVEX.MobileIdentity.Models.Service.User
{
    public class GetMemberEmailAddressResult : BaseResponse
    {
        public string Email { get; set; }
        public bool Verified { get; set; }
        public bool Enabled { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        public GetMemberEmailAddressResult()
        {
            StatusCode = HttpStatusCode.OK;
        }

        public GetMemberEmailAddressResult(ResponseStatus response, HttpStatusCode statusCode)
        {
            // If response is null, HasError stays false even when statusCode marks a failure.
            ResponseStatus = response;
            StatusCode = statusCode;
        }
    }
}
