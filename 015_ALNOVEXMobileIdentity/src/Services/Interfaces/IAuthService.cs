/*
 * Authentication service contract covering password and biometric login, forced password and
 * security question updates, lookup of the account with biometric login enabled, logout of an
 * invalid user, and listing of security questions.
 */
using ALNOVEX.MobileIdentity.Models.Service.Auth;
using ALNOVEX.MobileIdentity.Models.Service.Registration;
using Plugin.Fingerprint.Abstractions;
using System.Threading.Tasks;

namespace ALNOVEX.MobileIdentity.Services.Interfaces
{
    public interface IAuthService
    {
        /// <summary>
        /// The obsolete versions return AuthResult; their V2 replacements take the same arguments
        /// and return LoginResult.
        /// </summary>
        [System.Obsolete("Use AuthenticateV2Async. This will be removed in next version")]
        Task<AuthResult> AuthenticateAsync(string username, string password, bool? rememberMe = null);

        /// <summary>
        /// rememberMe is optional and nullable, so leaving it out passes null rather than false.
        /// </summary>
        Task<LoginResult> AuthenticateV2Async(string username, string password, bool? rememberMe = null);

        [System.Obsolete("Use BiometricIdAuthenticateV2Async. This will be removed in next version")]
        Task<AuthResult> BiometricIdAuthenticateAsync(AuthenticationRequestConfiguration config);

        Task<LoginResult> BiometricIdAuthenticateV2Async(AuthenticationRequestConfiguration config);

        Task<EnforcePasswordResult> EnforcePasswordAsync(string username, string currentPassword, string newPassword, string confirmPassword, string alnovexToken);

        Task<EnforceSecurityQuestionResult> EnforceSecurityQuestionAsync(string username, string password, string question, string answer, string token);

        Task<Mobile.Common.Services.Models.AccountInfo> GetUserWithBiometricIdEnalbed();

        Task InValidUserLogOut();

        Task<SecurityQuestionsResult> SecurityQuestionsAsync();
    }
}
