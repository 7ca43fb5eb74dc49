/*
 * Calls the identity provider over HTTP through the shared API request service. It reads the
 * endpoint addresses and the optional API key from the application store's Properties on every
 * call, so changed settings apply to the next request. AuthenticateAsync posts a username and
 * password and lets any failure reach the caller. TokenAsync builds a GET address from the refresh
 * token and turns failures inside its try block into a failure token response instead of throwing.
 */
using ALNOVEX.MobileIdentity.Models.IdentityProvider;
using ALNOVEX.Mobile.Common.Services.CustomExceptions;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Prism.AppModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALNOVEX.MobileIdentity.IdentityProviders.Impl
{
    public class AlnovexIdentityProvider : IIdentityProvider
    {
        private const string _api_key = "X-API-Key";
        private const string _token_url_format = "{0}?refreshToken={1}";
        /// <summary>
        /// Reads the setting without checking for the key, unlike the token address below.
        /// </summary>
        private string _authUrl => _applicationStore.Properties["identityModule_settings_identityProviderAuthUrl"].ToString();
        /// <summary>
        /// Throws ArgumentException when the setting is absent; TokenAsync catches that exception
        /// like any other failure.
        /// </summary>
        private string _tokenUrl
        {
            get
            {
                if (_applicationStore.Properties.ContainsKey("identityModule_settings_identityProviderTokensUrl"))
                {
                    return _applicationStore.Properties["identityModule_settings_identityProviderTokensUrl"].ToString();
                }
                else
                {
                    throw new ArgumentException("Not able to retrieve a token url from ApplicationStore");
                }
            }
        }
        /// <summary>
        /// A missing setting yields an empty string, which both callers treat as having no API key.
        /// </summary>
        private string _identityProvider_api_key
        {
            get
            {
                if (!_applicationStore.Properties.ContainsKey("identityModule_settings_identityProvider_api_key"))
                {
                    return string.Empty;
                }

                return _applicationStore.Properties["identityModule_settings_identityProvider_api_key"].ToString();
            }
        }
        private IAPIRequestService _aPIRequestService { get; }
        private IApplicationStore _applicationStore { get; }
        private ILogger _logger { get; }

        public AlnovexIdentityProvider(
           IAPIRequestService apiRequestService,
           IApplicationStore applicationStore, ILogger logger
            )
        {
            _aPIRequestService = apiRequestService;
            _applicationStore = applicationStore;
            _logger = logger;
        }
        
        public async Task<IAuthResponse> AuthenticateAsync(IDictionary<string,string> payload)
        {
            // Reads exactly the keys username and password; a payload without either one throws
            // before any request is sent.
            var request = new AlnovexIdentityAuthRequest() { Username = payload["username"], Password = payload["password"] };

            var headers = new Dictionary<string, string>();
            // The X-API-Key header is sent only when a non-empty key is configured.
            if (!string.IsNullOrEmpty(_identityProvider_api_key))
            {
                headers.Add(_api_key, _identityProvider_api_key);
            }

            return await _aPIRequestService.PostAsync<AlnovexIdentityAuthResponse, IAuthRequest>(_authUrl, request, headers: headers);
        }

        public async Task<ITokenResponse> TokenAsync(string refreshToken)
        {
            var headers = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(_identityProvider_api_key))
            {
                headers.Add(_api_key, _identityProvider_api_key);
            }

            ITokenResponse response = null;
            try
            {
                // Built inside the try so that a missing token address becomes a failure response.
                // For example, address T and token abc give T?refreshToken=abc, with the token
                // inserted as given.
                var getUrl = string.Format(_token_url_format, _tokenUrl, refreshToken);

                // Written in full because inside this class the short name AlnovexIdentityProvider
                // resolves to the class itself.
                response = await _aPIRequestService.GetAsync<ALNOVEX.MobileIdentity.Models.IdentityProvider.AlnovexIdentityProvider.AlnovexTokenResponse>(getUrl, headers: headers);
            }
            catch (HttpRequestExceptionEx ex)
            {
                // HTTP failures keep the status carried by the exception; this catch must stay
                // ahead of the general one.
                response = new ALNOVEX.MobileIdentity.Models.IdentityProvider.AlnovexIdentityProvider.AlnovexFailureTokenResponse(ex.ResponseStatus);
            }
            catch (Exception ex)
            {
                // Any other exception is reported under the error code UnmanagedException,
                // together with its message and stack trace.
                response = new ALNOVEX.MobileIdentity.Models.IdentityProvider.AlnovexIdentityProvider.AlnovexFailureTokenResponse(new ResponseStatus()
                {
                    ErrorCode = "UnmanagedException",
                    Message = ex.Message,
                    StackTrace = ex.StackTrace
                });
            }

            return response;
        }
    }
}
