/*
 * Contracts for the credential request and the auth response. The response uses snake_case names
 * and keeps expires_in as a string, unlike the int ExpiresIn of ITokenResponse.
 */
using System;

namespace ALNOVEX.MobileIdentity.Models.IdentityProvider
{
    public interface IAuthRequest
    {
        string Username { get; set; }
        string Password { get; set; }
    }

    public interface IAuthResponse
    {
        AccountInfoResponse accountInfo { get; set; }
        string access_token { get; set; }
        string token_type { get; set; }
        string expires_in { get; set; }
        string refresh_token { get; set; }
        DateTime? expiration_date { get; set; }
    }
}
