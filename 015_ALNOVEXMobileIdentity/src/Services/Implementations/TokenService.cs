/*
 * Refreshes an account's tokens. It trades a refresh token with the identity provider for new
 * tokens, writes them into the stored account record, and then loads them into the in-memory
 * account context. The steps run in that order and stop at the first failure. Each failure point
 * maps to its own EnumTokenResultCode, and caught exceptions are logged instead of rethrown. Both
 * account-service calls use the "ias_default_auth_service_" service key with the caller's
 * accountKey.
 */
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileIdentity.IdentityProviders;
using ALNOVEX.MobileIdentity.Models.IdentityProvider;
using ALNOVEX.MobileIdentity.Models.Service.Token;
using ALNOVEX.MobileIdentity.Services.Interfaces;
using System;
using System.Threading.Tasks;

namespace ALNOVEX.MobileIdentity.Services.Implementations
{
    public class TokenService : ITokenService
    {
        protected IAccountContext _accountContext { get; }
        protected IIdentityProvider _identityProvider { get; }
        protected IAccountService _accountService { get; }
        protected ILogger _logger { get; }

        public TokenService(
            IAccountContext accountContext,
            IIdentityProvider identityProvider,
            IAccountService accountService,
            ILogger logger)
        {
            _accountContext = accountContext;
            _identityProvider = identityProvider;
            _accountService = accountService;
            _logger = logger;
        }

        /// <summary>
        /// Returns SuccessfulTokenResult only when the provider call, the account lookup, the
        /// persisted update and the context registration all succeed.
        /// </summary>
        public async Task<TokenResult> GetTokenAsync(string refreshToken, string accountKey)
        {
            // A null or empty refresh token returns early, without calling the provider.
            if(string.IsNullOrEmpty(refreshToken))
            {
                return new FailureTokenResult(EnumTokenResultCode.NoRefreshTokenFound);
            }

            ITokenResponse response;
            try
            {
                response = await _identityProvider.TokenAsync(refreshToken);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return new FailureTokenResult(EnumTokenResultCode.FailToGetToken);
            }            

            // A response that is unsuccessful without throwing maps to the same FailToGetToken
            // code as a thrown exception.
            if (response.IsSuccessful)
            {
                // This lookup is outside any try, so its exceptions reach the caller; a null
                // result becomes FailToFindAccountInfo.
                var userAccountInfo = await _accountService.GetAccountInfo("ias_default_auth_service_", accountKey);
                if(userAccountInfo == null)
                {
                    return new FailureTokenResult(EnumTokenResultCode.FailToFindAccountInfo);
                }

                // The stored record is written before the context is set, so it keeps the new
                // tokens even if registering the context fails afterwards.
                if(!await UpdateAccount(userAccountInfo, accountKey, response))
                {
                    return new FailureTokenResult(EnumTokenResultCode.FailToUpdateAccount);
                }

                try
                {
                    // If the provider gives no expiration date, the one already stored in the
                    // account (TokenUtcExpirationDate) is used.
                    _accountContext
                        .RegisterAccountProperties(
                            userAccountInfo.Username,
                            userAccountInfo.FirstName,
                            userAccountInfo.LastName,
                            response.AccessToken,
                            userAccountInfo.BiometricIdEnabled,
                            response.UtcExpirationDate ?? userAccountInfo.TokenUtcExpirationDate,
                            response.RefreshToken,
                            response.IdToken
                        );
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex);
                    return new FailureTokenResult(EnumTokenResultCode.FailToRegisterAccountProperties);
                }

                return new SuccessfulTokenResult();
            }

            return new FailureTokenResult(EnumTokenResultCode.FailToGetToken);
        }

        /// <summary>
        /// Inserts or overwrites four token properties and saves the whole dictionary; returns
        /// false instead of throwing on any exception.
        /// </summary>
        private async Task<bool> UpdateAccount(AccountInfo accountInfo, string accountKey, ITokenResponse response)
        {
                try
                {
                    // Checking the key first avoids the exception Dictionary.Add raises for an
                    // existing key.
                    if (accountInfo.Properties.ContainsKey("ias_access_token_"))
                    {
                        accountInfo.Properties["ias_access_token_"] = response.AccessToken;
                    }
                    else
                    {
                        accountInfo.Properties.Add("ias_access_token_", response.AccessToken);
                    }

                    if (accountInfo.Properties.ContainsKey("ias_access_token_expiration_"))
                    {
                        // UtcExpirationDate is nullable; when it has no value, ToString gives an
                        // empty string, so an empty string is stored.
                        accountInfo.Properties["ias_access_token_expiration_"] = response.UtcExpirationDate.ToString();
                    }
                    else
                    {
                        accountInfo.Properties.Add("ias_access_token_expiration_", response.UtcExpirationDate.ToString());
                    }

                    if (accountInfo.Properties.ContainsKey("ias_user_refresh_token_"))
                    {
                        accountInfo.Properties["ias_user_refresh_token_"] = response.RefreshToken;
                    }
                    else
                    {
                        accountInfo.Properties.Add("ias_user_refresh_token_", response.RefreshToken);
                    }

                    if (accountInfo.Properties.ContainsKey("ias_user_id_token_"))
                    {
                        accountInfo.Properties["ias_user_id_token_"] = response.IdToken;
                    }
                    else
                    {
                        accountInfo.Properties.Add("ias_user_id_token_", response.IdToken);
                    }

                    // Sends the full property dictionary, including the four updated entries, back
                    // to the account service.
                    await _accountService.UpdateAccount("ias_default_auth_service_", accountKey, accountInfo.Properties);

                    return true;
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex);
                    return false;
                }
        }
    }
}
