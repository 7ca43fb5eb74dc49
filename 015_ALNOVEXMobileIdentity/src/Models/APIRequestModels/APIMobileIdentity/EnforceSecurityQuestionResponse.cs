/*
 * Result of enforcing a security question: a status, token fields with both a lifetime and a
 * nullable UTC expiry, and account info. Status reads as Error (value 0) when it is not set.
 */
using ALNOVEX.MobileIdentity.Models.Enums;
using ALNOVEX.MobileIdentity.Models.IdentityProvider;
using System;

namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class EnforceSecurityQuestionResponse
    {
        public EnforceSecurityQStatus Status { get; set; }
        public string AcccessToken { get; set; }
        public int ExpiresIn { get; set; }
        public string TokenType { get; set; }
        public DateTime? UtcExpirationDate { get; set; }
        public string RefreshToken { get; set; }
        public AccountInfoResponse AccountInfo { get; set; }
    }
}
