/*
 * Keys under which app flags and values are stored as PropertyStorage rows. Since values come back
 * as strings, boolean flags are written and compared as the two text constants below.
 */
namespace ALNOVEX.Mobile.SessionTracking.Utilities.Models
{
    public static class PropertyStorageConstants
    {
        public const string ONBOARDING_COMPLETED = "hasOnboarding";
        public const string ANIMATION_COMPLETED = "hasAnimation";
        public const string HAS_LOGGED_IN = "hasLoggedIn";
        public const string CLIENT_LOGO = "logo";
        public const string HEALTHKIT_ENABLED = "hkEnabled";
        public const string LOGGED_IN_USERNAME = "loggedInUsername";
        public const string FITREWARDS_DISCLAIMER = "fitRewardsDisclaimer";

        public const string PROPERTY_TRUE = "true";
        public const string PROPERTY_FALSE = "false";
    }
}
