/*
 * Keeps the injected account context and returns that same instance from both the synchronous and
 * the asynchronous getter.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.SessionTracking.Services.Services
{
    public class AccountContextService : IAccountContextService
    {
        private readonly IAccountContext _accountContext;

        public AccountContextService(IAccountContext accountContext)
        {
            _accountContext = accountContext;
        }

        /// <summary>
        /// The method contains no await, so it runs synchronously and returns an already completed
        /// task holding the stored context.
        /// </summary>
        public async Task<IAccountContext> GetAccountContextAsync()
        {
            return _accountContext;
        }

        public IAccountContext GetAccountContext()
        {
            return _accountContext;
        }
    }
}
