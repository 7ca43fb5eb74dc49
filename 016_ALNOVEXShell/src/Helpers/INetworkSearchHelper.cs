/*
 * Contract for building the stored network-search parameters and refreshing their saved API token.
 */
using System.Threading.Tasks;
using ALNOVEX.Shell.Model;

namespace ALNOVEX.Shell.Helpers
{
    public interface INetworkSearchHelper
    {
        Task SetupNetworkSearchParameters(Member member = null);
        void ResetSavedToken();
    }
}
