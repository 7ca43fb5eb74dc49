/*
 * Two outcomes of a sign-in. Success sets its code and IsSuccessful, keeps StatusCode at OK and
 * has no message; failure leaves IsSuccessful false and carries a message and an HTTP status.
 */
using System.Net;

namespace ALNOVEX.MobileIdentity.Models.Service.Auth
{
    /// <summary>
    /// Outcome of the first-version sign-in methods.
    /// </summary>
    public abstract class AuthResult
    {
        public EnumAuthResultCode ResultCode { get; protected set; }

        public bool IsSuccessful { get; protected set; }

        public string Message { get; protected set; }

        public HttpStatusCode StatusCode { get; protected set; } = HttpStatusCode.OK;
    }

    public class AuthSuccessResult : AuthResult
    {
        public AuthSuccessResult(EnumAuthResultCode resultCode)
        {
            ResultCode = resultCode;
            IsSuccessful = true;
        }
    }

    public class AuthFailureResult : AuthResult
    {
        /// <summary>
        /// When no code is given, the status is ExpectationFailed (417).
        /// </summary>
        public AuthFailureResult(EnumAuthResultCode resultCode, string message = null, HttpStatusCode code = HttpStatusCode.ExpectationFailed)
        {
            ResultCode = resultCode;
            Message = message;
            StatusCode = code;
        }
    }
}
