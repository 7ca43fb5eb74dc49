using System.Threading.Tasks;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Geocoder
{
    /// <summary>
    /// Geocoder service wrapper for Google Service
    /// </summary>
    public interface IGeocoderService
    {
        /// <summary>
        /// Gets a friendly address from a raw string text
        /// </summary>
        /// <param name="text">Text that contains address</param>
        /// <returns>Friendly Address</returns>
        Task<GeocoderResults> Geocode(string text);
    }
}
