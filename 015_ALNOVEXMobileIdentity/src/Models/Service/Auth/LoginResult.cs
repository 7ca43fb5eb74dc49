using ALNOVEX.MobileIdentity.Models.Enums;

namespace ALNOVEX.MobileIdentity.Models.Service.Auth
{
    /// <summary>
    /// Outcome of a sign-in. The parameterless form is an Error; Token is the enforcement token
    /// that EnforcePassword and EnforceSecurityQuestion replies carry.
    /// </summary>
    public class LoginResult
    {
        public LoginStatus Status { get; }

        public string Token { get; }

        public LoginResult() : this(LoginStatus.Error)
        {
        }

        public LoginResult(LoginStatus status) : this(status, null)
        {
        }

        public LoginResult(LoginStatus status, string token)
        {
            Status = status;
            Token = token;
        }
    }
}
