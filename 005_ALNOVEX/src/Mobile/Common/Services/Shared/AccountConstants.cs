/*
 * Holds string constants for locally stored accounts: the service name under which AccountService
 * files every record, the property keys for each stored value such as tokens, names, expiry and
 * the biometric flag, and two error-code values. Changing a key string means values saved under
 * the old string are no longer read back.
 */
namespace ALNOVEX.Mobile.Common.Services.Shared
{
    public class AccountConstants
    {
        public const string Authentication_serviceName_default = "ias_default_auth_service_";
        public const string Account_key_password = "ias_user_password_";
        public const string Account_key_rememberMe = "ias_user_remember_me_";
        public const string Account_key_accessToken = "ias_access_token_";
        public const string Account_key_accessTokenUtcExpirationDate = "ias_access_token_expiration_";
        public const string Account_key_userFirstName = "ias_user_first_name_";
        public const string Account_key_userLastName = "ias_user_last_name_";
        public const string Account_key_idToken = "ias_user_id_token_";
        public const string Account_key_refreshToken = "ias_user_refresh_token_";
        public const string Account_key_biometricIdEnabled = "ias_biometricId_enabled_";
        public const string Account_key_account_error_code = "ias_account_error_code_";
        public const string Account_error_code_invalid_credential = "ias_account_error_code_invalid_credential";
        public const string Account_error_code_lockedout_user = "ias_account_error_code_lockedout_user";
        public const string Account_key_authId = "ias_user_authId";
    }
}
