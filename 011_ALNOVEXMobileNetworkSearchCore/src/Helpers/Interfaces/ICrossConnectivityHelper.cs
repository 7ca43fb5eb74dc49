namespace ALNOVEX.Mobile.NetworkSearch.Core.Helpers.Interfaces
{
    /// <summary>
    /// Cross concern helper for determining network availability
    /// </summary>
    public interface ICrossConnectivityHelper 
    {
        /// <summary>
        /// Gets whether a successful internet connection exists
        /// </summary>
        /// <returns>Whether internet connection is available</returns>
        bool HasInternetConnectivity();
    }
}
