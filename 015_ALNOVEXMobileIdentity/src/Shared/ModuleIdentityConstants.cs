/*
 * Central string constants for the identity module: settings and account keys, configuration entry
 * names, page keys, registration error codes, and the ordered page keys of the registration flow.
 */
using System.Collections.Generic;

namespace ALNOVEX.MobileIdentity.Shared
{
    public static class ModuleIdentityConstants
    {
        #region "Settings Keys"
        public const string Auth_username = "username";
        public const string Auth_password = "password";

        /// <summary>
        /// Anything saved under one of these keys can only be reached with the exact string, so
        /// editing a string value cuts it off from values saved earlier.
        /// </summary>
        public const string settings_key_identityProviderUrl = "identityModule_settings_identityProviderAuthUrl";
        public const string settings_key_identityProviderTokensUrl = "identityModule_settings_identityProviderTokensUrl";
        public const string settings_key_identityProvider_api_key = "identityModule_settings_identityProvider_api_key";
        public const string settings_key_identityProviderRegisterUrl = "identityModule_settings_identityProviderRegisterUrl";

        public const string Settings_key_identityClientId = "identityModule_settings_identityClientId";
        public const string Settings_key_identityClientUrl = "identityModule_settings_identityClientUrl";
        public const string Settings_key_rememberedUsername = "identityModule_settings_rememberdUsername";
        public const string Account_key_ALNOVEXToken = "ias_loginToken";

        // Update if there is any force password expiration  when user first logs in
        public const string EnforePasswordPage = "EnforecePassword";
        public const string EnforeSecurityQuestionPage = "EnforeSecurityQuestion";

        public const string IdentityAccount_user_rememberme = "identityAccount_user_rememberme";

        /// <summary>
        /// Each value here equals its constant's name, so these are entry names to look up, not
        /// URLs themselves.
        /// </summary>
        public const string IDENTITY_BASE_URL = "IDENTITY_BASE_URL";
        public const string IDENTITY_FORGOTUSERNAME_URL = "IDENTITY_FORGOTUSERNAME_URL";
        public const string IDENTITY_FORGOTPASSWORD_URL = "IDENTITY_FORGOTPASSWORD_URL";
        public const string MOBILE_IDENTITY_BASE_URL = "MOBILE_IDENTITY_BASE_URL";
        public const string CONTACT_US_PAGE = "CONTACT_US_PAGE";
        public const string ASHCOMPANIES_URL = "ASHCOMPANIES_URL";
        #endregion

        #region "Initizlier Property"
        public const string Settings_key_navigation_key_after_login = "identityModule_settings_navigationKey_afterLogin";
        #endregion

        #region Register
        /// <summary>
        /// The key under which the registration context is stored or passed.
        /// </summary>
        public const string Registration_Key = "RegistrationContext";

        #region ErrorMessage
        /// <summary>
        /// Plain string codes that are compared by value, so their spelling matters to every
        /// caller.
        /// </summary>
        public static class ErrorCode
        {
            public const string Empty = "Empty";
            public const string InCorrect = "InCorrect";
            public const string WrongFormat = "WrongFormat";
            public const string NotMatch = "NotMatch";
        }

        #endregion

        /// <summary>
        /// RegistrationStepOne is a const, so its value is already available here even though it is
        /// declared below. The order is: page one, eligibility ID, email, username, password,
        /// security question. The list is a public static field that is not readonly, so any change
        /// to it is seen by every caller.
        /// </summary>
        public static List<string> OrderRegistrationSteps = new List<string>
        {
            RegistrationStepOne,
            RegistrationStepPages.EligibilityId,
            RegistrationStepPages.Email,
            RegistrationStepPages.UserName,
            RegistrationStepPages.Password,
            RegistrationStepPages.SecurityQuestion
        };

        public const string RegistrationStepOne = "RegistrationPageOne";
        /// <summary>
        /// Page keys for the registration steps after the first page.
        /// </summary>
        public static class RegistrationStepPages
        {
            public const string Email = "Registration_Email";
            public const string UserName = "Registration_UserName";
            public const string Password = "Registration_Password";
            public const string SecurityQuestion = "Registration_SecurityQuestion";
            public const string EligibilityId = "Registration_EligibilityId";
        }
        #endregion
    }
}
