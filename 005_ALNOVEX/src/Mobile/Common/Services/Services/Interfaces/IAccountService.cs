using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Auth;

namespace ALNOVEX.Mobile.Common.Services.Services.Interfaces
{
    /// <summary>
    /// Every call is scoped by serviceId. The getters return AccountInfo, which compares by
    /// Username and Provider. DeleteAccount takes a plain Xamarin.Auth Account.
    /// </summary>
    public interface IAccountService
    {
        /// <summary>
        /// Gets account for a given service Id and username
        /// </summary>
        /// <param name="serviceId">Unique key to store and retrieve account</param>
        /// <returns></returns>
        Task<IList<Models.AccountInfo>> GetAllAccountInfoListAsync(string serviceId);


        /// <summary>
        /// Gets account for a given service Id and username
        /// </summary>
        /// <param name="serviceId">Unique key to store and retrieve account</param>
        /// <returns></returns>
        Task<Models.AccountInfo> GetAccountInfo(string serviceId, string username);

        /// <summary>
        /// Stores new Account 
        /// </summary>
        /// <param name="serviceId">Unique key to store and retrieve account</param>
        /// <param name="username">Unique Username</param>
        /// <param name="propDic">Properties dictionary that stores access_token and other info</param>
        /// <returns></returns>
        Task StoreNewAccount(string serviceId, string username, IDictionary<string, string> propDic);

        /// <summary>
        /// Updates Account 
        /// </summary>
        /// <param name="serviceId">Unique key to store and retrieve account</param>
        /// <param name="username">Unique Username</param>
        /// <param name="propDic">Properties dictionary that stores access_token and other info</param>
        /// <returns></returns>
        Task UpdateAccount(string serviceId, string username, IDictionary<string, string> propDic);

        /// <summary>
        /// Delete all accounts except for given username
        /// </summary>
        /// <param name="serviceId">Unique key to store and retrieve account</param>
        /// <param name="username">Username to keep in the accounts list</param>
        /// <returns></returns>
        Task DeleteAccountsExceptUser(string serviceId, string username);

        /// <summary>
        /// Delete an account
        /// </summary>
        /// <param name="serviceId"></param>
        /// <param name="account"></param>
        /// <returns></returns>
        Task DeleteAccount(string serviceId, Account account);

        /// <summary>
        /// Delete all accounts
        /// </summary>
        /// <param name="serviceId"></param>
        /// <returns></returns>
        Task DeleteAllAccounts(string serviceId);
    }
}
