/*
 * Carries a forced password change. The request sends the current password, the new one with its
 * confirmation, and a token. The response returns a status, the tokens with their lifetime, and
 * the account's names.
 */
using ALNOVEX.MobileIdentity.Models.Enums;
using ALNOVEX.MobileIdentity.Models.IdentityProvider;
using System;

namespace ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity
{
    public class EnforcePasswordRequest
    {
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmPassword { get; set; }
        public string Token { get; set; }
    }

    public class EnforcePasswordResponse
    {
        public EnforcePasswordStatus Status { get; set; }
        public string Token { get; set; }
        public string AcccessToken { get; set; }
        public int ExpiresIn { get; set; }
        public DateTime? UtcExpirationDate { get; set; }
        public string RefreshToken { get; set; }
        public AccountInfoResponse AccountInfo { get; set; }
    }
}
