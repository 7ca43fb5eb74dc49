using ALNOVEX.Connect.Models.Models.API.Search;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.NetworkSearchApi.Requests;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.NetworkSearchApi
{
    /// <summary>
    /// Contract for the location search call. Request and response use the shared Connect search
    /// models.
    /// </summary>
    public interface INetworkSearchApi
    {
        /// <summary>
        /// Method to retrieve web locations
        /// </summary>
        /// <param name="locationsRequest">ALNOVEX.Connect Location Search model that has parameters for web request</param>
        /// <returns>Task containing ALNOVEX.Connect Location Search model with response from Api</returns>
        Task<Locations> GetLocations(LocationsRequest locationsRequest);
    }
}
