/*
 * Builds a read-only snapshot of a signed-in account from a string-to-string property bag with
 * fixed key names. Each field is filled only when its key is present, so a missing key leaves the
 * property at its default: null for strings, false for BiometricIdEnabled and DateTime.MinValue
 * for the expiration date. IsTokenValid is computed again on each read by comparing that
 * expiration with the current UTC time.
 */
using System;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.Common.Services.Models
{
    public partial class AccountInfo
    {
        public AccountInfo(string username, Dictionary<string, string> properties) : base(username)
        {
            Username = username;
            Properties = properties;

            // bool.TryParse accepts "True" or "true" in any letter case; any other text, such as
            // "yes", leaves the out value false, so a bad value reads as disabled.
            var biometricIdEnabled = false;

            if (Properties.ContainsKey("ias_biometricId_enabled_"))
            {
                Boolean.TryParse(Properties["ias_biometricId_enabled_"], out biometricIdEnabled);
                BiometricIdEnabled = biometricIdEnabled;
            }

            if (Properties.ContainsKey("ias_account_error_code_"))
            {
                ErrorCode = Properties["ias_account_error_code_"].ToString();
            }

            if (Properties.ContainsKey("ias_user_first_name_"))
            {
                FirstName = Properties["ias_user_first_name_"].ToString();
            }

            if (Properties.ContainsKey("ias_user_last_name_"))
            {
                LastName = Properties["ias_user_last_name_"].ToString();
            }

            if (Properties.ContainsKey("ias_access_token_expiration_"))
            {
                DateTime tokenExpirationDate = DateTime.MinValue;
                // An unparsable date makes TryParse return DateTime.MinValue, and IsTokenValid is
                // then false.
                DateTime.TryParse(Properties["ias_access_token_expiration_"].ToString(), out tokenExpirationDate);
                TokenUtcExpirationDate = tokenExpirationDate;
            }

            if (Properties.ContainsKey("ias_access_token_"))
            {
                AccessToken = Properties["ias_access_token_"].ToString();
            }

            if (Properties.ContainsKey("ias_user_refresh_token_"))
            {
                RefreshToken = Properties["ias_user_refresh_token_"].ToString();
            }

            if (Properties.ContainsKey("ias_user_id_token_"))
            {
                IdToken = Properties["ias_user_id_token_"].ToString();
            }

            if (Properties.ContainsKey("ias_user_authId"))
            {
                AuthId = Properties["ias_user_authId"].ToString();
            }
        }

        public string Username { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public bool BiometricIdEnabled { get; }
        public string ErrorCode { get; }
        public string AuthId { get; }
        public string AccessToken { get; }
        public string IdToken { get; }
        public string RefreshToken { get; }
        public DateTime TokenUtcExpirationDate { get; }
        /// <summary>
        /// With no expiration key the date stays DateTime.MinValue, so this returns false.
        /// </summary>
        public bool IsTokenValid
        {
            get { return TokenUtcExpirationDate > DateTime.UtcNow; }
        }
        /// <summary>
        /// Holds the same dictionary instance the caller passed in. Later edits to it show up here,
        /// but not in the fields parsed above, which are fixed at construction.
        /// </summary>
        public Dictionary<string, string> Properties { get; }
    }
}
