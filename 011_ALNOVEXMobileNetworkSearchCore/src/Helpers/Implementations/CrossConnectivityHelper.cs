using ALNOVEX.Mobile.NetworkSearch.Core.Helpers.Interfaces;
using Xamarin.Essentials;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Helpers.Implementations
{
    /// <summary>
    /// Cross concern helper for determining network availability
    /// </summary>
    public class CrossConnectivityHelper : ICrossConnectivityHelper
    {
        /// <summary>
        /// Gets whether a successful internet connection exists
        /// </summary>
        /// <returns>Whether internet connection is available</returns>
        public bool HasInternetConnectivity()
        {
            var networkAccess = Connectivity.NetworkAccess;


            // Only full internet access counts. Constrained, local-only and unknown access all
            // return false.
            return networkAccess == NetworkAccess.Internet;
        }
    }
}
