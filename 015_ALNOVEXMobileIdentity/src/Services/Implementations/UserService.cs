/*
 * Calls the mobile identity API for the signed-in member's password, security question and email
 * operations, and returns result objects for both success and failure. Each public method builds
 * its URL from the MOBILE_IDENTITY_BASE_URL store property, sends the account context's access
 * token, and adds an X-API-Key header read from the store. Most methods log a failure and turn
 * HttpRequestExceptionEx into that exception's status and HTTP code, while any other exception
 * becomes an UnmanagedException status with ExpectationFailed. The two V2 security question
 * methods first probe a health endpoint and report NoInternet when it fails, and they return an
 * empty result on any exception.
 */
using ALNOVEX.Mobile.Common.Services;
using ALNOVEX.Mobile.Common.Services.CustomExceptions;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity;
using ALNOVEX.MobileIdentity.Models.Enums;
using ALNOVEX.MobileIdentity.Models.Service.User;
using ALNOVEX.MobileIdentity.Services.Interfaces;
using Prism.AppModel;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace ALNOVEX.MobileIdentity.Services.Implementations
{
    public class UserService : IUserService
    {
        const string header_api_key = "X-API-Key";
        IAPIRequestService _aPIRequestService { get; }
        IAccountContext _accountContext { get; }
        IApplicationStore _applicationStore { get; }
        ILogger _logger { get; }
        string _registerUrl { get { return _applicationStore.Properties["identityModule_settings_identityProviderRegisterUrl"].ToString(); } }
        /// <summary>
        /// Returns an empty string when the key setting is absent, so callers can test it with
        /// IsNullOrEmpty. The store is read again on every access.
        /// </summary>
        string _api_key
        {
            get
            {
                if (!_applicationStore.Properties.ContainsKey("identityModule_settings_identityProvider_api_key")) return string.Empty;

                return _applicationStore.Properties["identityModule_settings_identityProvider_api_key"].ToString();
            }
        }
        public UserService(IAPIRequestService aPIRequestService, IApplicationStore applicationStore, ILogger logger, IAccountContext accountContext)
        {
            _aPIRequestService = aPIRequestService;
            _applicationStore = applicationStore;
            this._logger = logger;
            _accountContext = accountContext;
        }

        /// <summary>
        /// Posts the current, new and confirmation passwords to changepassword and returns the
        /// service's response object unchanged. Exceptions raised by the call become a
        /// ChangePasswordFailResult.
        /// </summary>
        public async Task<ChangePasswordResult> ChangePasswordAsync(string crtPw, string newPw, string confirmPw)
        {
            var path = "changepassword";
            // The base URL is read outside the try, so a missing MOBILE_IDENTITY_BASE_URL key
            // throws to the caller instead of producing a fail result.
            string url = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{path}";
            var header = new Dictionary<string, string>();
            // Unlike the Headers property, this adds the key only when one is configured, so no
            // empty X-API-Key header is sent.
            if (!string.IsNullOrEmpty(_api_key))
            {
                header.Add(header_api_key, _api_key);
            }
            ChangePasswordResult response = null;
            PostChangePassword request = new PostChangePassword
            {
                currentPassword = crtPw,
                newPassword = newPw,
                confirmPassword = confirmPw
            };
            try
            {
                response = await _aPIRequestService.PostAsync<ChangePasswordResult, PostChangePassword>(url, request, _accountContext.AccessToken, header);
            }
            catch(HttpRequestExceptionEx ex)
            {
                _logger.LogError(ex);
                // Keeps the server's ResponseStatus when there is one; when it is null, the fail
                // result builds one from the HTTP code.
                response =new  ChangePasswordFailResult(ex.ResponseStatus, ex.HttpStatusCode);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                // Any other exception gets a made-up status that carries its message and stack
                // trace, with ExpectationFailed (417) as the HTTP code.
                response = new ChangePasswordFailResult(new ResponseStatus { ErrorCode = "UnmanagedException", Message = ex.Message, StackTrace = ex.StackTrace}, HttpStatusCode.ExpectationFailed);
            }

            return response;
        }

        /// <summary>
        /// Builds a new dictionary on every access, holding the API key and a JSON Accept header.
        /// The key entry is included even when _api_key is empty.
        /// </summary>
        private IDictionary<string, string> Headers => new Dictionary<string, string>()
            {
                {header_api_key, _api_key},
                { "Accept", "application/json" }
            };
        /// <summary>
        /// Checks the health endpoint first, so an unreachable server is reported as NoInternet and
        /// not as a missing question. Any exception from the fetch itself is logged and yields a
        /// parameterless MemberSecurityV2Result.
        /// </summary>
        public async Task<MemberSecurityV2Result> GetMemberSecurityQuestionV2Async()
        {
            var connectionHealth = await IsConnectionHealthy();

            if (!connectionHealth)
            {
                return new MemberSecurityV2Result(SecurityQuestionStatus.NoInternet);
            }

            var path = $"v2/memberSecurityQuestions";
            string url = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{path}";

            try
            {
                // Exception on endpoint returning (404, not found).
                // But question is not required. So send empty result back instead. 
                var response = await _aPIRequestService.GetAsync<MemberSecurityQuestionV2Response>(url, _accountContext.AccessToken, Headers);

                // A null response throws here and is caught below, which also produces the empty
                // result.
                return new MemberSecurityV2Result(response.Status, response.Question, response.Answer, response.SecurityQuestions);
            }
            catch(Exception ex)
            {
                _logger.LogError(ex);
                return new MemberSecurityV2Result();
            }
        }

        /// <summary>
        /// Succeeds only when the server returns at least one selectable question; the
        /// parameterless constructor then sets status OK.
        /// </summary>
        public async Task<GetMemberSecurityResult> GetMemberSecurityQuestionAsync()
        {
            var path = $"memberSecurityQuestions";
            string url = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{path}";

            try
            {
                var response = await _aPIRequestService.GetAsync<MemberSecurityQuestionResponse>(url, _accountContext.AccessToken, Headers);

                // A null or empty question list is treated as a failure. For example, a Count of 0
                // gives a BadRequest result whose single error, "no questions", makes HasError
                // true. A null response throws on this line and ends as an UnmanagedException
                // result.
                if (response.SecurityQuestions != null && response.SecurityQuestions.Count > 0)
                {
                    var result = new GetMemberSecurityResult
                    {
                        Id = response.Id,
                        Answer = response.Answer,
                        Question = response.Question,
                        SecurityQuestions = response.SecurityQuestions
                    };

                    return result;
                }

                return new GetMemberSecurityResult(new ResponseStatus { Errors = new List<ResponseError> { new ResponseError { Message = $"no questions" } } }, HttpStatusCode.BadRequest);
            }
            catch (HttpRequestExceptionEx ex)
            {
                _logger.LogError(ex);
                return new GetMemberSecurityResult(ex.ResponseStatus, ex.HttpStatusCode);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return new GetMemberSecurityResult(new ResponseStatus { ErrorCode = "UnmanagedException", Message = ex.Message, StackTrace = ex.StackTrace }, HttpStatusCode.ExpectationFailed);
            }
        }


         /// <summary>
         /// Wraps the question id, question text, answer and the member's password in a
         /// MemberSecurityQuestion and posts it. The Status returned by the server is passed
         /// straight into the result.
         /// </summary>
         public async Task<UpdateSecurityQuestionResult> UpdateSecurityQuestionAsync(int id, string question, string answer, string password)
        {
            var path = $"memberSecurityQuestions";
            string url = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{path}";
            var request = new UpdateSecurityQuestionRequest
            {
                MemberSecurityQuestion = new MemberSecurityQuestion
                {
                     Answer = answer,
                     Password = password,
                     Question = question,
                     QuestionId = id
                }
            };

            try
            {

                var response = await _aPIRequestService.PostAsync<UpdateSecurityQuestionResponse, UpdateSecurityQuestionRequest>(url, request, _accountContext.AccessToken, Headers);

                return new UpdateSecurityQuestionResult(response.Status);
            }
            catch (HttpRequestExceptionEx ex)
            {
                _logger.LogError(ex);
                return new UpdateSecurityQuestionResult(ex.ResponseStatus, ex.HttpStatusCode);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return new UpdateSecurityQuestionResult(new ResponseStatus { ErrorCode = "UnmanagedException", Message = ex.Message, StackTrace = ex.StackTrace }, HttpStatusCode.ExpectationFailed);
            }
        }

        /// <summary>
        /// Runs the same health probe as the V2 read, and the V2 request body has no question id.
        /// Any exception, HTTP or not, is logged and returns an empty MemberSecurityV2Result, so no
        /// HTTP code reaches the caller.
        /// </summary>
        public async Task<MemberSecurityV2Result> UpdateSecurityQuestionV2Async(string question, string answer, string password)
        {
            var connectionHealth = await IsConnectionHealthy();

            if (!connectionHealth)
            {
                return new MemberSecurityV2Result(SecurityQuestionStatus.NoInternet);
            }

            var path = $"v2/memberSecurityQuestions";
            string url = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{path}";
            try
            {
                var request = new UpdateSecurityQuestionV2Request
                {
                    Answer = answer,
                    Password = password,
                    Question = question
                };

                var response = await _aPIRequestService.PostAsync<UpdateSecurityQuestionResponse, UpdateSecurityQuestionV2Request>(url, request, _accountContext.AccessToken, Headers);

                return new MemberSecurityV2Result(response.Status);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return new MemberSecurityV2Result();
            }
        }


        /// <summary>
        /// Reads the member's email. A missing UserEmail or an empty address still returns a result
        /// from the success constructor with Email null, so an absent address does not show as an
        /// error.
        /// </summary>
        public async Task<GetMemberEmailAddressResult> GetEmailAddressAsync()
        {
            var path = $"userEmail";
            string url = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{path}";
            try
            {
                var response = await _aPIRequestService.GetAsync<MemberEmailResponse>(url, _accountContext.AccessToken, Headers);

                // The ?. guards only UserEmail; a null response throws here and is caught as an
                // UnmanagedException result.
                if (!string.IsNullOrEmpty(response.UserEmail?.Email))
                {
                    var result = new GetMemberEmailAddressResult
                    {
                        Email = response.UserEmail.Email,
                        Verified = response.UserEmail.Verified,
                        Enabled = response.UserEmail.Enabled
                    };

                    return result;
                }

                return new GetMemberEmailAddressResult();
            }
            catch (HttpRequestExceptionEx ex)
            {
                _logger.LogError(ex);
                return new GetMemberEmailAddressResult(ex.ResponseStatus, ex.HttpStatusCode);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return new GetMemberEmailAddressResult(new ResponseStatus { ErrorCode = "UnmanagedException", Message = ex.Message, StackTrace = ex.StackTrace }, HttpStatusCode.ExpectationFailed);
            }
        }


        /// <summary>
        /// Posts the new email together with the password. The result takes the status nested in
        /// response.UserEmail, so a response without UserEmail throws and is caught as an
        /// UnmanagedException.
        /// </summary>
        public async Task<UpdateEmailAddressResult> UpdateMemberEmailAddress(string email, string password)
        {
            var path = "userEmail";
            string url = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{path}";
            var request = new UpdateEmailRequest
            {
                UserEmail = new UpdateUserEmail
                {
                    NewEmail = email,
                    Password = password
                }
            };


            try
            {
                var response = await _aPIRequestService.PostAsync<UpdateEmailResponse, UpdateEmailRequest>(url, request, _accountContext.AccessToken, Headers);

                return new UpdateEmailAddressResult(response.UserEmail.Status);
            }
            catch (HttpRequestExceptionEx ex)
            {
                _logger.LogError(ex);
                return new UpdateEmailAddressResult(ex.ResponseStatus, ex.HttpStatusCode);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return new UpdateEmailAddressResult(new ResponseStatus { ErrorCode = "UnmanagedException", Message = ex.Message, StackTrace = ex.StackTrace }, HttpStatusCode.ExpectationFailed);
            }
        }

        /// <summary>
        /// Posts with no body to userEmail/Resend. The response content is ignored, and finishing
        /// without an exception counts as success.
        /// </summary>
        public async Task<ResendUserEmailResult> ResendUserEmailAsync()
        {
            var path = $"userEmail/Resend";
            string url = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{path}";
            try
            {
                await _aPIRequestService.PostAsync<ResendUserEmailResponse>(url, null, _accountContext.AccessToken, Headers);
                return new ResendUserEmailResult();
            }
            catch (HttpRequestExceptionEx ex)
            {
                _logger.LogError(ex);
                return new ResendUserEmailResult(ex.ResponseStatus, ex.HttpStatusCode);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return new ResendUserEmailResult(new ResponseStatus { ErrorCode = "UnmanagedException", Message = ex.Message, StackTrace = ex.StackTrace }, HttpStatusCode.ExpectationFailed);
            }
        }


        /// <summary>
        /// Unlike GetEmailAddressAsync, this one accepts a null response through ?.. A null
        /// response, or an empty or missing email, gives a result from the parameterless
        /// constructor.
        /// </summary>
        public async Task<GetUserEmailStatusResult> GetUserEmailStatus()
        {
            var path = $"userEmail/status";
            string url = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{path}";

            try
            {
                var response = await _aPIRequestService.GetAsync<GetUserEmailStatusResponse>(url, _accountContext.AccessToken, Headers);

                if(!string.IsNullOrEmpty(response?.Email))
                {
                    return new GetUserEmailStatusResult { 
                        Email = response.Email,
                        Enabled = response.Enabled,
                        Verified = response.Verified
                    };
                }

                return new GetUserEmailStatusResult();
            }
            catch (HttpRequestExceptionEx ex)
            {
                _logger.LogError(ex);
                return new GetUserEmailStatusResult(ex.ResponseStatus, ex.HttpStatusCode);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return new GetUserEmailStatusResult(new ResponseStatus { ErrorCode = "UnmanagedException", Message = ex.Message, StackTrace = ex.StackTrace }, HttpStatusCode.ExpectationFailed);
            }
        }

        /// <summary>
        /// Probes the health endpoint with no token or headers. Any exception yields false,
        /// including a missing base URL key (read inside the try here) or a status rejected by
        /// EnsureSuccessStatusCode.
        /// </summary>
        async Task<bool> IsConnectionHealthy()
        {
            try
            {
                var path = $"health";
                string url = $"{_applicationStore.Properties["MOBILE_IDENTITY_BASE_URL"]}/{path}";

                var healthy = await _aPIRequestService.GetAsync(url);

                // Turns a non-success status into an exception, so the catch below reports the
                // server as unhealthy.
                healthy.EnsureSuccessStatusCode();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
