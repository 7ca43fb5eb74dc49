/*
 * Reads, saves, merges and deletes user records in the Xamarin.Auth AccountStore, turning them
 * into AccountInfo objects of username and properties. Every lookup and save goes to the fixed
 * AccountConstants.Authentication_serviceName_default service; serviceId is used only in
 * GetAccountInfo's error message and as the service in DeleteAccount's store call. Username
 * matching is case-insensitive throughout, so Bob and bob count as one user. Deletion failures are
 * logged and swallowed, which lets the bulk delete methods carry on past a failed record.
 */
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Common.Services.Shared;
using Xamarin.Auth;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.Common.Services.Services.Implementations
{
    public class AccountService : IAccountService
    {
        private AccountStore _accountStore { get; }

        private ILogger _logger { get; }

        public AccountService(ILogger logger, AccountStore accountStore)
        {
            _accountStore = accountStore;
            _logger = logger;
        }

        public virtual async Task<AccountInfo> GetAccountInfo(string serviceId, string username)
        {
            var list = await _accountStore.FindAccountsForServiceAsync(AccountConstants.Authentication_serviceName_default);
            // Where never yields null, so the zero-count branch is what handles a missing user;
            // Count re-runs the filter on each call.
            var accounts = list.Where(x => String.Equals(x.Username, username, StringComparison.OrdinalIgnoreCase));
            if (accounts == null || accounts.Count() == 0)
            {
                return null;
            }
            else if (accounts.Count() == 1)
            {
                var account = accounts.First();
                return GetAccountInfo(account);
            }
            else
            {
                // Two stored records such as Bob and bob both match one ignore-case lookup and end
                // up here.
                throw new ArgumentException($"Multiple accounts found with username, {username}, in service, { serviceId }).");
            }
        }

        public virtual async Task<IList<AccountInfo>> GetAllAccountInfoListAsync(string serviceId)
        {
            var list = await _accountStore.FindAccountsForServiceAsync(AccountConstants.Authentication_serviceName_default);
            IList<AccountInfo> accountInfoList = new List<AccountInfo>();
            foreach (var account in list)
            {
                accountInfoList.Add(GetAccountInfo(account));
            }
            return accountInfoList;
        }

        private AccountInfo GetAccountInfo(Account account)
        {
            return new AccountInfo(account.Username, account.Properties);
        }

        /// <summary>
        /// Copies each propDic pair into the new record before one save; UpdateAccount also calls
        /// this when no record matches.
        /// </summary>
        public async Task StoreNewAccount(string serviceId, string username, IDictionary<string, string> propDic)
        {
            var account = new Account(username);
            foreach (var key in propDic.Keys)
            {
                account.Properties.Add(key, propDic[key]);
            }
            await _accountStore.SaveAsync(account, AccountConstants.Authentication_serviceName_default);
        }

        public async Task UpdateAccount(string serviceId, string username, IDictionary<string, string> propDic)
        {
            var list = await _accountStore.FindAccountsForServiceAsync(AccountConstants.Authentication_serviceName_default);
            var account = list.FirstOrDefault(x => String.Equals(x.Username, username, StringComparison.OrdinalIgnoreCase));
            // With no match the properties are stored as a new record and the ArgumentException is
            // only logged, not thrown; the early return keeps the save below from running.
            if (account == null)
            {
                await StoreNewAccount(serviceId, username, propDic);
                _logger.LogError(new ArgumentException($"AccountService.UpdateAccount - could not find any account with passed username - {username}"));
                return;
            }
            else
            {
                // Merges rather than replaces: keys in propDic overwrite or add, and stored keys
                // absent from propDic are kept.
                foreach (var key in propDic.Keys)
                {
                    if (account.Properties.ContainsKey(key))
                    {
                        account.Properties[key] = propDic[key];
                    }
                    else
                    {
                        account.Properties.Add(key, propDic[key]);
                    }
                }
            }
            await _accountStore.SaveAsync(account, AccountConstants.Authentication_serviceName_default);
        }

        public async Task DeleteAccount(string serviceId, Account account)
        {
            // Any exception is logged and dropped, so callers never see a failed delete.
            try
            {
                await _accountStore.DeleteAsync(account, serviceId);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return;
            }
        }

        public async Task DeleteAllAccounts(string serviceId)
        {
            var accounts = await _accountStore.FindAccountsForServiceAsync(AccountConstants.Authentication_serviceName_default);
            foreach (var account in accounts)
            {
                await DeleteAccount(serviceId, account);
            }
        }

        public async Task DeleteAccountsExceptUser(string serviceId, string username)
        {
            // FindAll keeps every record whose username differs ignoring case, so the named user's
            // record survives.
            var accounts = (await _accountStore.FindAccountsForServiceAsync(AccountConstants.Authentication_serviceName_default))
                .FindAll(x => !string.Equals(x.Username, username, StringComparison.OrdinalIgnoreCase));
            foreach (var account in accounts)
            {
                await DeleteAccount(serviceId, account);
            }
        }
    }
}
