/*
 * Returns the FeatureFlagModel of display switches for a given benefit name.
 */
using ALNOVEX.Mobile.NetworkSearch.Core.Model;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.FeatureFlagService
{
    public interface IFeatureFlagService
    {
        FeatureFlagModel GetFeatureFlags(string benefitName);
    }
}
