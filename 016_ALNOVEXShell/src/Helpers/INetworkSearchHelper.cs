using System.Threading.Tasks;

namespace ALNOVEX.Shell.Helpers
{
    /// <summary>
    /// Stores network search settings and refreshes their saved token.
    /// </summary>
    public interface INetworkSearchHelper
    {
        Task SetupNetworkSearchParameters();
        void ResetSavedToken();
    }
}
