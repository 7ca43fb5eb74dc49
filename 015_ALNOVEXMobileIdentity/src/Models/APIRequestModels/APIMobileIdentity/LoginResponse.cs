/*
 * Sign-in result: a status, a separate Token alongside the access and refresh tokens, expiry data
 * and account info. An unset Status reads as Error.
 */
using ALNOVEX.MobileIdentity.Models.Enums;
using ALNOVEX.MobileIdentity.Models.IdentityProvider;
using System;

namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class LoginResponse
    {
        public LoginStatus Status { get; set; }
        public string Token { get; set; }
        public string AcccessToken { get; set; }
        public int ExpiresIn { get; set; }
        public string TokenType { get; set; }
        public DateTime? UtcExpirationDate { get; set; }
        public string RefreshToken { get; set; }
        public AccountInfoResponse AccountInfo { get; set; }
    }
}
