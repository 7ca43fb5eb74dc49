/*
 * Exchanges a refresh token for a token result tied to an account key.
 */
using ALNOVEX.MobileIdentity.Models.Service.Token;
using System.Threading.Tasks;

namespace ALNOVEX.MobileIdentity.Services.Interfaces
{
    public interface ITokenService
    {
        Task<TokenResult> GetTokenAsync(string refreshToken, string accountKey);
    }
}
