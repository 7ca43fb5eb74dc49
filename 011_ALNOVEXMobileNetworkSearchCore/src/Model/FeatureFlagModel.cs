namespace ALNOVEX.Mobile.NetworkSearch.Core.Model
{
    /// <summary>
    /// Wrapper around Feature Flag Matrix responses
    /// </summary>
    public class FeatureFlagModel
    {
        /// <summary>
        /// Whether search boxes are allowed
        /// </summary>
        public bool ShowLocationSearchBox { get; set; }

        /// <summary>
        /// Whether navigation back to the homepage is allowed
        /// </summary>
        public bool ShowHomePageButton { get; set; }

        /// <summary>
        /// Whether navigation to the resource library is allowed
        /// </summary>
        public bool ShowResourceLibraryPageBtn { get; set; }

        /// <summary>
        /// Whether navigation to the personal info is allowed
        /// </summary>
        public bool ShowUserProfilePageBtn { get; set; }
    }
}
