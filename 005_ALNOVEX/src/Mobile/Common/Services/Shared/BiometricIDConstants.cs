/*
 * Holds one settings key string, for the biometric ID user setting.
 */
namespace ALNOVEX.Mobile.Common.Services.Shared
{
    public class BiometricIDConstants
    {
        public const string BiometricID_key_user_setting = "common_services_biometricid_user_setting";
    }
}
