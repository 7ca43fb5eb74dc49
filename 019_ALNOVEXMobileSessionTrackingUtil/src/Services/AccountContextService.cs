/*
 * Fills the account context from the account service's stored accounts when the context has no
 * access token yet. ViewAViewModel awaits this each time its view appears. A context that already
 * holds a token is left unchanged.
 */
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;
namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services
{
    public class AccountContextService : IAccountContextService
    {
        private IAccountService _accountService;
        private IAccountContext _accountContext;

        public AccountContextService(IAccountService accountService, IAccountContext accountContext)
        {
            _accountService = accountService;
            _accountContext = accountContext;
        }

        /// <summary>
        /// Loads the first saved account only when the context has no access token. Returns
        /// Authenticated (2) when done, whether or not an account was found, and Error (1) when an
        /// exception was caught.
        /// </summary>
        public async Task<AccountContextState> RenewAccountContextAsync()
        {
            try
            {
                // Only a null token triggers loading. An empty-string token counts as present and
                // skips the lookup.
                if (_accountContext.AccessToken == null)
                {
                    // The fixed string is passed unchanged to the account service to select which
                    // stored accounts are returned.
                    var accountList = await _accountService.GetAllAccountInfoListAsync("ias_default_auth_service_");

                    // Only the first account in the service's order is used. An empty list leaves
                    // the context untouched, and the method still returns Authenticated.
                    var account = accountList.FirstOrDefault();

                    if (account != null)
                    {
                        // Uses the five-argument form, which also passes the biometric flag,
                        // unlike the four-argument call in TestPageViewModel.
                        _accountContext.RegisterAccountProperties(
                            account.Username,
                            account.FirstName,
                            account.LastName,
                            account.AccessToken,
                            account.BiometricIdEnabled
                       );
                    }
                }

                return AccountContextState.Authenticated;
            }
            catch (Exception)
            {
                // Any failure, including a null list that makes FirstOrDefault throw, is reported
                // as Error instead of propagating.
                return AccountContextState.Error;
            }
        }
    }
}
