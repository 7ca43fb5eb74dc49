/*
 * Maps a benefit name to fixed UI flags. Only the exact, case-sensitive name
 * "HasActiveAndFitOnDemand" hides the location search box and shows the home, resource library and
 * user profile buttons. Any other name, null included, gets the opposite four settings. A new
 * model is built on each call.
 */
using ALNOVEX.Mobile.NetworkSearch.Core.Model;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.FeatureFlagService
{
    public class FeatureFlagService : IFeatureFlagService
    {
        public FeatureFlagModel GetFeatureFlags(string benefitName)
        {
            var featureFlags = new FeatureFlagModel();
            switch (benefitName)
            {
                case "HasActiveAndFitOnDemand":
                    featureFlags.ShowLocationSearchBox = false;
                    featureFlags.ShowHomePageButton = true;
                    featureFlags.ShowResourceLibraryPageBtn = true;
                    featureFlags.ShowUserProfilePageBtn = true;
                    break;

                default:
                    featureFlags.ShowLocationSearchBox = true;
                    featureFlags.ShowHomePageButton = false;
                    featureFlags.ShowResourceLibraryPageBtn = false;
                    featureFlags.ShowUserProfilePageBtn = false;
                    break;
            }

            return featureFlags;
        }
    }
}
