/*
 * Result types for a password change: ChangePasswordResult carries the service response as
 * returned, and ChangePasswordFailResult adds the HTTP status of a failed call.
 */
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity;
using System.Net;

namespace ALNOVEX.MobileIdentity.Models.Service.User
{
    public class ChangePasswordResult : ChangePasswordResponse
    {
        public ChangePasswordResult()
        {
        }
    }

    public class ChangePasswordFailResult : ChangePasswordResult
    {
        public HttpStatusCode StatusCode { get; set; }
        public ChangePasswordFailResult(ResponseStatus status, HttpStatusCode httpStatusCode)
        {
            StatusCode = httpStatusCode;
            // With no server status, the HTTP code's enum name becomes the ErrorCode, so the
            // result still carries an error; for example, 404 gives "NotFound".
            ResponseStatus = status ?? new ResponseStatus { ErrorCode = httpStatusCode.ToString() };
        }
    }
}
