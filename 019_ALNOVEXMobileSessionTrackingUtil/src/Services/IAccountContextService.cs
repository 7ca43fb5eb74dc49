using System.Threading.Tasks;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services
{
    public interface IAccountContextService
    {
        /// <summary>
        /// The byte result is expected to carry a Constants.AccountContextResults value.
        /// </summary>
        Task<byte> RenewAccountContextAsync();
    }
}
