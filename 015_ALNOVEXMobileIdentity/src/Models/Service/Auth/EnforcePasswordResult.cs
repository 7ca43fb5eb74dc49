/*
 * Carries the results of the two enforcement steps after sign-in: the forced password change and
 * the forced security question. Both types are read-only after construction and default to Error
 * when built without arguments.
 */
using ALNOVEX.MobileIdentity.Models.Enums;

namespace ALNOVEX.MobileIdentity.Models.Service.Auth
{
    /// <summary>
    /// The token form means the server now asks for a security question, with that token.
    /// </summary>
    public class EnforcePasswordResult
    {
        public EnforcePasswordStatus Status { get; }

        public string Token { get; }

        public EnforcePasswordResult() : this(EnforcePasswordStatus.Error)
        {
        }

        public EnforcePasswordResult(EnforcePasswordStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// Status is fixed to EnforceSecurityQuestion, so callers that pass a token never set a
        /// status themselves; Token stays null in the other two forms.
        /// </summary>
        public EnforcePasswordResult(string token)
        {
            Status = EnforcePasswordStatus.EnforceSecurityQuestion;
            Token = token;
        }
    }

    public class EnforceSecurityQuestionResult
    {
        public EnforceSecurityQStatus Status { get; }

        public EnforceSecurityQuestionResult() : this(EnforceSecurityQStatus.Error)
        {
        }

        public EnforceSecurityQuestionResult(EnforceSecurityQStatus status)
        {
            Status = status;
        }
    }
}
