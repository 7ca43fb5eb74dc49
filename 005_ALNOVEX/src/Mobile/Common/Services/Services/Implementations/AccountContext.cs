/*
 * Keeps the signed-in user's profile, tokens, biometric flag and per-survey session ids in memory,
 * and hands out bearer tokens for API hosts. The RegisterAccountProperties overloads fill the
 * fields, and the public properties only read them back. Clear resets all of it, including the
 * bearer token cache. GetBearerTokenAsync exchanges the stored AccessToken for a bearer token
 * through IAPIRequestService, so an access token must be registered before the first call for a
 * given URL.
 */
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.Common.Services.Services.Implementations
{
    public class AccountContext : IAccountContext
    {
        private readonly IAPIRequestService _apiRequestService;

        private Dictionary<string, int> _surveySessionIdDictionary { get; set; } = new Dictionary<string, int>();
        /// <summary>
        /// Caches the authentication task per API URL rather than its result, so callers that
        /// arrive while a request is in flight await the same task and only one request is sent per
        /// URL.
        /// </summary>
        private Dictionary<string, Task<AuthResponse>> _bearerTokens { get; } = new Dictionary<string, Task<AuthResponse>>();

        public AccountContext(IAPIRequestService apiRequestService)
        {
            _apiRequestService = apiRequestService;
        }

        public string UserName { get { return _userName; } }
        private string _userName { get; set; }
        public string FirstName { get { return _firstName; } }
        private string _firstName { get; set; }
        public string LastName { get { return _lastName; } }
        private string _lastName { get; set; }
        public string AccessToken { get { return _accessToken; } }
        private string _accessToken { get; set; }
        public string IdToken { get { return _idToken; } }
        private string _idToken { get; set; }
        public string RefreshToken { get { return _refreshToken; } }
        private string _refreshToken { get; set; }
        public bool BiometricIdEnabled { get { return _biometricIdEnabled; } }
        private bool _biometricIdEnabled { get; set; }
        public string AuthId { get { return _authId; } }
        private string _authId { get; set; }

        public Dictionary<string, int> SurveySessionIdDictionary
        {
            get { return _surveySessionIdDictionary; }
        }

        public async Task<string> GetBearerTokenAsync(string apiUrl, bool forceNew)
        {
            // If it doesn't contain the URL, or we pass true to force a new token
            if (!_bearerTokens.ContainsKey(apiUrl) || forceNew == true)
            {
                // Builds the endpoint by appending /auth to apiUrl, so A becomes A/auth, and reads
                // AccessToken at this moment. A task that failed stays in the cache and rethrows
                // on every later await until forceNew is true or Clear runs.
                var authorizeTask = _apiRequestService.PostAuthenticateAsync<AuthResponse>(apiUrl + "/auth", AccessToken, "BearerTokenAuthProvider");
                // Add would throw on an existing key, hence the indexer for the forced-refresh
                // case.
                if (!_bearerTokens.ContainsKey(apiUrl))
                    _bearerTokens.Add(apiUrl, authorizeTask);
                else
                    _bearerTokens[apiUrl] = authorizeTask;
            }

            var response = await _bearerTokens[apiUrl];

            return response.BearerToken;
        }

        /// <summary>
        /// Overwrites only the four given fields; id token, refresh token, expiry, biometric flag
        /// and auth id keep whatever earlier calls set.
        /// </summary>
        public void RegisterAccountProperties(string username, string firstname, string lastname, string accesstoken)
        {
            _userName = username;
            _firstName = firstname;
            _lastName = lastname;
            _accessToken = accesstoken;
        }

        /// <summary>
        /// Same as the four-argument overload plus the biometric flag; tokens, expiry and auth id
        /// are left as they were.
        /// </summary>
        public void RegisterAccountProperties(string username, string firstname, string lastname, string accesstoken, bool biometricIdEnabled)
        {
            _userName = username;
            _firstName = firstname;
            _lastName = lastname;
            _accessToken = accesstoken;
            _biometricIdEnabled = biometricIdEnabled;
        }

        public void RegisterAccountProperties(string username, string firstname, string lastname, string accesstoken, bool biometricIdEnabled,
            System.DateTime tokenUtcExpirationDate, string refreshToken, string idToken)
        {
            _userName = username;
            _firstName = firstname;
            _lastName = lastname;
            _accessToken = accesstoken;
            _biometricIdEnabled = biometricIdEnabled;
            _tokenUtcExpirationDate = tokenUtcExpirationDate;
            _idToken = idToken;
            _refreshToken = refreshToken;
        }

        public void RegisterAccountProperties(string username, string firstname, string lastname, string accesstoken, bool biometricIdEnabled,
            System.DateTime tokenUtcExpirationDate, string refreshToken, string idToken, string authId)
        {
            // Delegates the shared fields to the eight-argument overload, then sets authId, so the
            // two overloads stay in step.
            RegisterAccountProperties(username, firstname, lastname, accesstoken, biometricIdEnabled,
                tokenUtcExpirationDate, refreshToken, idToken);
            _authId = authId;
        }

        public void SetBiometricIdUse(bool useBiometricId)
        {
            _biometricIdEnabled = useBiometricId;
        }

        public void Clear()
        {
            _userName = null;
            _firstName = null;
            _lastName = null;
            _accessToken = null;
            _idToken = null;
            _refreshToken = null;
            _biometricIdEnabled = false;
            // Replaces the dictionary instead of clearing it, so a reference taken earlier from
            // SurveySessionIdDictionary still holds the old entries.
            _surveySessionIdDictionary = new Dictionary<string, int>();
            _tokenUtcExpirationDate = null;
            _authId = null;
            _bearerTokens.Clear();
        }

        public System.DateTime? TokenUtcExpirationDate { get { return _tokenUtcExpirationDate; } }
        private System.DateTime? _tokenUtcExpirationDate { get; set; }

        public void SetSurveySessionId(string surveyName, int sessionId)
        {
            // Dictionary.Add throws ArgumentException when surveyName is already present, so each
            // survey can be set only once between Clear calls.
            _surveySessionIdDictionary.Add(surveyName, sessionId);
        }
    }
}
