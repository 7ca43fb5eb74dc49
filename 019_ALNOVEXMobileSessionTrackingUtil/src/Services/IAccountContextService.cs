using System.Threading.Tasks;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services
{
    public interface IAccountContextService
    {
        /// <summary>
        /// The result carries a Constants.AccountContextResults value as an AccountContextState.
        /// </summary>
        Task<AccountContextState> RenewAccountContextAsync();
    }
}
