/*
 * Reports a registration call's outcome as an IResponse whose IsSuccessful depends only on the
 * type: the base class reports success and the fail subclass reports failure.
 */
using ALNOVEX.Mobile.Common.Services.Models;
using System.Net;

namespace ALNOVEX.MobileIdentity.Models.Service.Registration
{
    public class RegistrationResult : IResponse
    {
        public ResponseStatus ResponseStatus { get; }

        public virtual bool IsSuccessful => true;

        public RegistrationResult(ResponseStatus responseStatus)
        {
            ResponseStatus = responseStatus;
        }
    }

    public class RegistrationFailResult : RegistrationResult
    {
        public HttpStatusCode StatusCode { get; }

        public override bool IsSuccessful => false;

        /// <summary>
        /// A null ResponseStatus is replaced by one whose ErrorCode is the status code's enum name,
        /// for example "NotFound" for 404.
        /// </summary>
        public RegistrationFailResult(ResponseStatus responseStatus, HttpStatusCode statusCode)
            : base(responseStatus ?? new ResponseStatus { ErrorCode = statusCode.ToString() })
        {
            StatusCode = statusCode;
        }
    }
}
