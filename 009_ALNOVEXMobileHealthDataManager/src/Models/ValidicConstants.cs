/*
 * Holds constant string names for the Validic access token and the Validic user ID.
 */
namespace ALNOVEX.Mobile.HealthDataManager.Models
{
    public static class ValidicConstants
    {
        public const string VALIDIC_ACCESS_TOKEN = "alnovex_validic_access_token";
        public const string VALIDIC_USER_ID = "alnovex_validic_user_id";
    }
}
