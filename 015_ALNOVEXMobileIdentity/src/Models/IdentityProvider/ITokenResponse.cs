/*
 * Token response contract: tokens, lifetime and expiry, plus a read-only status and success flag
 * so that failures can be returned rather than thrown.
 */
using ALNOVEX.Mobile.Common.Services.Models;
using System;

namespace ALNOVEX.MobileIdentity.Models.IdentityProvider
{
    public interface ITokenResponse
    {
        string AccessToken { get; set; }
        string IdToken { get; set; }
        int ExpiresIn { get; set; }
        string TokenType { get; set; }
        DateTime? UtcExpirationDate { get; set; }
        string RefreshToken { get; set; }
        ResponseStatus ResponseStatus { get; }
        bool IsSuccessful { get; }
    }
}
