/*
 * Defines result types for the account calls (security question update, email change, email status
 * and resending the verification email), built on BaseResponse. Each UserResult subclass has a
 * success constructor, where StatusCode stays OK, and a failure constructor that stores the
 * ResponseStatus and HTTP code. MemberSecurityV2Result does not derive from BaseResponse. It
 * carries the member's current question and answer and the list of questions to choose from.
 */
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.MobileIdentity.Models.Enums;
using System.Collections.Generic;
using System.Net;

namespace ALNOVEX.MobileIdentity.Models.Service.User
{
    /// <summary>
    /// Results of the user account calls; each has the (ResponseStatus, HttpStatusCode) failure form.
    /// </summary>
    public abstract class UserResult : BaseResponse
    {
        /// <summary>
        /// Defaults to OK so the success constructors, which skip the base failure constructor,
        /// still report OK.
        /// </summary>
        public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.OK;

        protected UserResult()
        {
        }

        protected UserResult(ResponseStatus response, HttpStatusCode statusCode)
        {
            ResponseStatus = response;
            StatusCode = statusCode;
        }
    }

    public class UpdateSecurityQuestionResult : UserResult
    {
        public SecurityQuestionStatus Status { get; set; }

        public UpdateSecurityQuestionResult(SecurityQuestionStatus status)
        {
            Status = status;
        }

        public UpdateSecurityQuestionResult(ResponseStatus response, HttpStatusCode statusCode) : base(response, statusCode)
        {
        }
    }

    public class UpdateEmailAddressResult : UserResult
    {
        public EmailStatus Status { get; set; }

        public UpdateEmailAddressResult(EmailStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// Status is set to Error here, so a caller that reads only Status still sees the failure
        /// instead of the enum's default value. ChangeEmailPageViewModel is such a caller, since it
        /// checks Status == Error alongside HasError.
        /// </summary>
        public UpdateEmailAddressResult(ResponseStatus response, HttpStatusCode statusCode) : base(response, statusCode)
        {
            Status = EmailStatus.Error;
        }
    }

    public class GetUserEmailStatusResult : UserResult
    {
        public string Email { get; set; }

        public bool Enabled { get; set; }

        public bool Verified { get; set; }

        public GetUserEmailStatusResult()
        {
        }

        public GetUserEmailStatusResult(ResponseStatus response, HttpStatusCode statusCode) : base(response, statusCode)
        {
        }
    }

    public class ResendUserEmailResult : UserResult
    {
        public ResendUserEmailResult()
        {
        }

        public ResendUserEmailResult(ResponseStatus response, HttpStatusCode statusCode) : base(response, statusCode)
        {
        }
    }

    /// <summary>
    /// The parameterless form is an Error with nothing else set.
    /// </summary>
    public class MemberSecurityV2Result
    {
        public SecurityQuestionStatus Status { get; set; }

        public string Question { get; set; }

        public string Answer { get; set; }

        public IList<string> SecurityQuestions { get; set; }

        public MemberSecurityV2Result() : this(SecurityQuestionStatus.Error)
        {
        }

        public MemberSecurityV2Result(SecurityQuestionStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// Full form for when the member's security data is known; the list reference is stored as
        /// given.
        /// </summary>
        public MemberSecurityV2Result(SecurityQuestionStatus status, string question, string answer, IList<string> securityQuestions)
        {
            Status = status;
            Question = question;
            Answer = answer;
            SecurityQuestions = securityQuestions;
        }
    }
}
