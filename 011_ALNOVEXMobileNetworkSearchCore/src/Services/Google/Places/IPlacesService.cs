using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Places
{
    /// <summary>
    /// GooglePlaces service wrapper
    /// </summary>
    public interface IPlacesService
    {
        /// <summary>
        /// This method will get a set of interpreted locations given a user's raw text input
        /// </summary>
        /// <param name="text">User's raw text input</param>
        /// <returns>List of possible locations</returns>
        Task<PlacesResults> GetPlaces(string text);

    }
}
