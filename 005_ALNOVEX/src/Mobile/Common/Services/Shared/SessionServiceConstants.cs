/*
 * Holds the two settings key strings for session inactivity and activity timeouts; keep them
 * unchanged so saved values resolve.
 */
namespace ALNOVEX.Mobile.Common.Services.Shared
{
    public class SessionServiceConstants
    {
        public const string Settings_key_inactivityTimeout = "common_services_sessionManagement_settings_inactivityTimeout";
        public const string Settings_key_activityTimeout = "common_services_sessionManagement_settings_activityTimeout";
    }
}
