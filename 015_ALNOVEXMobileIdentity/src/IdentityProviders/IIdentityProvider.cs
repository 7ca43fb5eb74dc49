/*
 * Contract for an identity provider: one call turns a credential payload into an auth response,
 * and the other turns a refresh token into a token response.
 */
using ALNOVEX.MobileIdentity.Models.IdentityProvider;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALNOVEX.MobileIdentity.IdentityProviders
{
    public interface IIdentityProvider
    {
        [Obsolete("Use IAuthService.AuthenticateV2Async. This will be removed in next version")]
        Task<IAuthResponse> AuthenticateAsync(IDictionary<string, string> payload);

        Task<ITokenResponse> TokenAsync(string refreshToken);
    }
}
