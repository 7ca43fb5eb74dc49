/*
 * Contract for fetching the current account context, either asynchronously or synchronously.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.SessionTracking.Services.Services
{
    public interface IAccountContextService
    {
        Task<IAccountContext> GetAccountContextAsync();
        IAccountContext GetAccountContext();
    }
}
