/*
 * Shapes of the sign-in exchange: a username and password request, and a response with the
 * account's names and token fields under lower-case underscore names. A token response works out
 * its own success from its fields.
 */
using ALNOVEX.Mobile.Common.Services.Models;
using System;

namespace ALNOVEX.MobileIdentity.Models.IdentityProvider
{
    public class AccountInfoResponse
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
    }

    public class AlnovexIdentityAuthRequest : IAuthRequest
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class AlnovexIdentityAuthResponse : IAuthResponse
    {
        public AccountInfoResponse accountInfo { get; set; }
        public string access_token { get; set; }
        public string token_type { get; set; }
        /// <summary>
        /// Here expires_in is a string, while the token response below holds ExpiresIn as an int.
        /// </summary>
        public string expires_in { get; set; }
        public string refresh_token { get; set; }
        public DateTime? expiration_date { get; set; }
    }
}

namespace ALNOVEX.MobileIdentity.Models.IdentityProvider.AlnovexIdentityProvider
{
    public class AlnovexTokenResponse : ITokenResponse
    {
        public string AccessToken { get; set; }
        public string IdToken { get; set; }
        public int ExpiresIn { get; set; }
        public string TokenType { get; set; }
        public DateTime? UtcExpirationDate { get; set; }
        public string RefreshToken { get; set; }
        public ResponseStatus ResponseStatus { get; set; }
        /// <summary>
        /// Example: an access token with a ResponseStatus set still counts as failed, and so does
        /// an empty token with no status.
        /// </summary>
        public bool IsSuccessful => ResponseStatus == null && !string.IsNullOrEmpty(AccessToken);
    }

    public class AlnovexFailureTokenResponse : AlnovexTokenResponse
    {
        public AlnovexFailureTokenResponse(ResponseStatus responseStatus)
        {
            // A null status is replaced by an empty one, so every failure response reports
            // IsSuccessful false.
            ResponseStatus = responseStatus ?? new ResponseStatus();
        }
    }
}
