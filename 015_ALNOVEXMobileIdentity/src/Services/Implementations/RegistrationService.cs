/*
 * Sends user-verification and registration requests to the identity service through the injected
 * request service. Endpoint URLs and an optional API key come from the application store's
 * properties. Each call builds a request body from its input, adds an X-API-Key header only when a
 * non-empty key is stored, and posts it. UserVerify hands back the request service's response as
 * is. UserRegister and Register log every exception and turn it into a RegistrationFailResult,
 * returning a RegistrationResult with no payload on success.
 */
using ALNOVEX.Mobile.Common.Services;
using ALNOVEX.Mobile.Common.Services.CustomExceptions;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity;
using ALNOVEX.MobileIdentity.Models.Service.Registration;
using ALNOVEX.MobileIdentity.Services.Interfaces;
using Prism.AppModel;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace ALNOVEX.MobileIdentity.Services.Implementations
{
    public class RegistrationService : IRegistrationService
    {
        /// <summary>
        /// Header name that carries the API key whenever one is configured.
        /// </summary>
        private const string header_api_key = "X-API-Key";
        private IAPIRequestService _aPIRequestService { get; }
        private IApplicationStore _applicationStore { get; }
        private ILogger _logger { get; }

        /// <summary>
        /// Looked up on each access by direct indexing, so a missing entry throws; Register
        /// evaluates it inside its try block, where that becomes a fail result.
        /// </summary>
        private string _registerUrl => _applicationStore.Properties["identityModule_settings_identityProviderRegisterUrl"].ToString();
        /// <summary>
        /// Yields an empty string when no key is stored, which the callers' IsNullOrEmpty checks
        /// use to leave the header out.
        /// </summary>
        private string _api_key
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
        public RegistrationService(IAPIRequestService aPIRequestService, IApplicationStore applicationStore, ILogger logger)
        {
            _aPIRequestService = aPIRequestService;
            _applicationStore = applicationStore;
            _logger = logger;
        }


        /// <summary>
        /// Wraps the context in a request DTO and posts it to the base URL followed by
        /// "/userVerification"; with base B the request goes to B/userVerification.
        /// </summary>
        public async Task<IResponse> UserVerify(PostUserVerification context)
        {
            // This lookup sits outside any try, so a missing MOBILE_IDENTITY_BASE_URL entry throws
            // straight to the caller.
            var requestUrl = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{"userVerification"}";
            // A new dictionary on each call keeps headers from carrying over between requests.
            IDictionary<string, string> headers = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(_api_key))
            {
                headers.Add(header_api_key, _api_key);
            }

            var eligibilityRequest = new PostUserVerificationRequestDto
            {
                UserVerification = context,
            };
            // Sent once; its result or exception reaches the caller.
            return await _aPIRequestService.PostAsync<PostUserVerificationDto, PostUserVerificationRequestDto>(requestUrl, eligibilityRequest, null, headers);

        }

        /// <summary>
        /// Copies the context fields, including Token, into PostuserRegistration and posts them to
        /// the base URL followed by "/userRegistration".
        /// </summary>
        public async Task<IResponse> UserRegister(RegistrationContext context)
        {
            IResponse response;
            var postRegistration = new PostuserRegistration
            {
                UserRegistration = new Registration
                {
                    Email = context.Email,
                    Username = context.Username,
                    Password = context.Password,
                    ConfirmPassword = context.ConfirmPassword,
                    SecurityAnswer = context.SecurityAnswer,
                    SecurityQuestion = context.SecurityQuestion,
                    Token = context.Token,
                    ClientId = context.ClientId,
                    Phone = context.Phone
                }
            };
            // The URL is built inside the try, so a missing base URL entry also comes back as a
            // fail result rather than an exception.
            try
            {
                var requestUrl = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{"userRegistration"}";
                IDictionary<string, string> headers = new Dictionary<string, string>();
                if (!string.IsNullOrEmpty(_api_key))
                {
                    headers.Add(header_api_key, _api_key);
                }

                // The deserialized RegistrationResponse is thrown away; success means only that no
                // exception was raised.
                await _aPIRequestService.PostAsync<RegistrationResponse, PostuserRegistration>(requestUrl, postRegistration, null, headers);

                // Success carries a null payload.
                response = new RegistrationResult(null);
            }
            catch (HttpRequestExceptionEx exEx)
            {
                // This catch must stay ahead of the general one; the server's ResponseStatus and
                // HTTP status code are passed on unchanged.
                _logger.LogError(exEx);

                response = new RegistrationFailResult(exEx.ResponseStatus, exEx.HttpStatusCode);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);

                // Any other failure gets a made-up status with code "UnmanagedException" and 417
                // ExpectationFailed, so callers always receive a status code.
                response = new RegistrationFailResult(new ResponseStatus
                {
                    ErrorCode = "UnmanagedException",
                    Message = ex.Message,
                    StackTrace = ex.StackTrace
                }, HttpStatusCode.ExpectationFailed);
            }

            return response;
        }

        /// <summary>
        /// Works like UserRegister but sends UserCredentialCode in place of Token, wraps the data
        /// as PostRegistration.Registration, and posts to the configured register URL instead of
        /// the base URL.
        /// </summary>
        public async Task<IResponse> Register(RegistrationContext context)
        {
            IResponse response;
            var postRegistration = new PostRegistration
            {
                Registration = new Registration
                {
                    Email = context.Email,
                    Username = context.Username,
                    Password = context.Password,
                    ConfirmPassword = context.ConfirmPassword,
                    SecurityAnswer = context.SecurityAnswer,
                    SecurityQuestion = context.SecurityQuestion,
                    UserCredentialCode = context.UserCredentialCode,
                    ClientId = context.ClientId,
                    Phone = context.Phone
                }
            };
            try
            {
                IDictionary<string, string> headers = new Dictionary<string, string>();
                if (!string.IsNullOrEmpty(_api_key))
                {
                    headers.Add(header_api_key, _api_key);
                }

                // _registerUrl is read here, inside the try, so a missing setting is caught below.
                await _aPIRequestService.PostAsync<RegistrationResponse, PostRegistration>(_registerUrl, postRegistration, null, headers);

                response = new RegistrationResult(null);
            }
            catch (HttpRequestExceptionEx exEx)
            {
                _logger.LogError(exEx);

                response = new RegistrationFailResult(exEx.ResponseStatus, exEx.HttpStatusCode);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);

                // Same fallback mapping as in UserRegister: code "UnmanagedException" with 417.
                response = new RegistrationFailResult(new ResponseStatus
                {
                    ErrorCode = "UnmanagedException",
                    Message = ex.Message,
                    StackTrace = ex.StackTrace
                }, HttpStatusCode.ExpectationFailed);
            }

            return response;
        }
    }
}
