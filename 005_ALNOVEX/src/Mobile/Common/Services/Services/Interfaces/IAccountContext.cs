/*
 * Contract for the signed-in user's account state: names, tokens and token expiry, a biometric
 * flag, and survey session ids keyed by survey name. Callers read values through properties. They
 * write them only through RegisterAccountProperties, SetBiometricIdUse, SetSurveySessionId and
 * Clear.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.Common.Services.Services.Interfaces
{
    public interface IAccountContext
    {
        string UserName { get; }
        string FirstName { get; }
        string LastName { get; }
        string AccessToken { get; }
        bool BiometricIdEnabled { get; }

        /// <summary>
        /// Nullable, so an account can have no recorded expiry.
        /// </summary>
        DateTime? TokenUtcExpirationDate { get; }

        string IdToken { get; }

        string RefreshToken { get; }

        string AuthId { get; }

        Dictionary<string, int> SurveySessionIdDictionary { get; }

        /// <summary>
        /// forceNew defaults to false.
        /// </summary>
        Task<string> GetBearerTokenAsync(string apiUrl, bool forceNew = false);
        
        /// <summary>
        /// Four overloads, each adding arguments to the previous one; the contract does not say
        /// what the shorter ones set for the values they omit.
        /// </summary>
        void RegisterAccountProperties(string username, string firstname, string lastname, string accesstoken);
        void RegisterAccountProperties(string username, string firstname, string lastname, string accesstoken, bool biometricIdEnabled);
        void RegisterAccountProperties(string username, string firstname, string lastname, string accesstoken, bool biometricIdEnabled, DateTime tokenUtcExpirationDate, string refreshToken, string idToken);
        void RegisterAccountProperties(string username, string firstname, string lastname, string accesstoken, bool biometricIdEnabled, DateTime tokenUtcExpirationDate, string refreshToken, string idToken, string authId);

        void Clear();
        void SetBiometricIdUse(bool useBiometricId);

        void SetSurveySessionId(string surveyName, int sessionId);
    }
}
