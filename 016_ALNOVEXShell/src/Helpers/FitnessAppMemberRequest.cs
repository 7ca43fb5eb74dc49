/*
 * Gets a fitness-app member record and member-specific search settings over HTTP, each request
 * authorised by a freshly exchanged bearer token. Both public fetches first call GetBearerToken.
 * It renews the account context, reads its access token and posts that token to the auth URL. The
 * fetch then sends a GET with the result as the Authorization header. One RestClient serves all
 * three requests, so its BaseUrl is set right before each execution. Failures in these methods are
 * caught and logged, and give an empty response object, or an empty string for the token.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using ALNOVEX.Shell.Model;
using Prism.AppModel;
using RestSharp;

namespace ALNOVEX.Shell.Helpers
{
    public class FitnessAppMemberRequest : IFitnessAppMemberRequest
    {
        private IApplicationStore _applicationStore;

        private IAccountContextService _accountContextService;

        private IAccountContext _accountContext;

        private IFileLoggerService _fileLoggerService;

        private IAnalyticsService _analyticsService;

        /// <summary>
        /// Each method reassigns BaseUrl on this one client, so the token call inside a fetch
        /// leaves it pointing at the auth URL until the fetch sets its own.
        /// </summary>
        IRestClient _restClient;

        public FitnessAppMemberRequest(ApplicationStore applicationStore,
            IAccountContextService accountContextService,
            IAccountContext accountContext,
            IAnalyticsService analyticsService,
            IFileLoggerService fileLoggerService)
        {
            _applicationStore = applicationStore;
            _accountContext = accountContext;
            _accountContextService = accountContextService;
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticsService;

            _restClient = new RestClient();
        }

        /// <summary>
        /// Returns a new, empty FitnessAppMemberResponse on a missing token, a non-OK status or any
        /// exception; on 200 it returns the deserialized body.
        /// </summary>
        public async Task<FitnessAppMemberResponse> GetFitnessAppMemberInfo()
        {
            FitnessAppMemberResponse fitnessAppMemberResponse = new FitnessAppMemberResponse();

            try
            {
                string bearerToken = await GetBearerToken();

                // GetBearerToken returns string.Empty only from its catch, so this check stops
                // before any member request when the token exchange failed.
                if (bearerToken == string.Empty)
                {
                    _fileLoggerService.Warn("FitnessAppMemberRequest.GetFitnessAppMemberInfo > BEARER TOKEN EMPTY, returning empty response");
                    return fitnessAppMemberResponse;
                }

                string memberInfoUrl = _applicationStore.Properties["FITNESS_APP_MEMBER_URL"].ToString();
                // Timeout is in milliseconds: 10000 gives up after 10 seconds.
                var memberInfoRequest = new RestRequest(Method.GET) { Timeout = 10000 };
                memberInfoRequest.AddHeader("Authorization", bearerToken);

                // Must come after the token call, which left the auth URL on the shared client.
                _restClient.BaseUrl = new Uri(memberInfoUrl);

                IRestResponse<FitnessAppMemberResponse> response = (IRestResponse<FitnessAppMemberResponse>)await _restClient.ExecuteAsync<FitnessAppMemberResponse>(memberInfoRequest);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Data can be null if the body did not deserialize, and that null is returned
                    // as is, which is why the log line uses ?. on it.
                    fitnessAppMemberResponse = response.Data;

                    _fileLoggerService.Info("FitnessAppMemberRequest.GetFitnessAppMemberInfo > Returns Benefit'{0}'", fitnessAppMemberResponse?.member?.BenefitAttributeName);

                    return fitnessAppMemberResponse;
                }
                else
                    throw new Exception(response.StatusDescription);
            }
            catch (Exception ex)
            {
                // Non-OK statuses arrive here as exceptions carrying the status description, so
                // they are logged and reported to analytics like any other failure.
                _fileLoggerService.Error("FitnessAppMemberRequest.GetFitnessAppMemberInfo Exception '{0}'", ex.Message );
                _analyticsService.SendError(ex);
                return fitnessAppMemberResponse;
            }
        }

        /// <summary>
        /// Unlike GetFitnessAppMemberInfo, failures here are logged but not sent to analytics.
        /// </summary>
        public async Task<SearchInfo> GetSearchInfo(Member member)
        {
            SearchInfo searchInfoResponse = new SearchInfo();

            try
            {
                string bearerToken = await GetBearerToken();

                if (bearerToken == string.Empty)
                {
                    _fileLoggerService.Warn("FitnessAppMemberRequest.GetSearchInfo > BEARER TOKEN EMPTY, returning empty response");
                    return searchInfoResponse;
                }

                var memberInfoRequest = new RestRequest(Method.GET) { Timeout = 10000 };
                memberInfoRequest.AddHeader("Authorization", bearerToken);


                // Contract and group filters are added only together, and only when the member has
                // a group number and at least one contract; only the first contract is sent, so a
                // member with contracts A and B sends ContractId=A.
                if (!string.IsNullOrEmpty(member?.GroupNumber))
                {
                    if (member?.Contracts != null && member.Contracts.Count > 0)
                    {
                        memberInfoRequest.AddParameter("ContractId", member.Contracts.First());
                        memberInfoRequest.AddParameter("GroupId", member.GroupNumber);
                    }
                }

                // Benefit is always sent; on a GET, RestSharp puts these parameters in the query
                // string.
                memberInfoRequest.AddParameter("Benefit", _applicationStore.Properties["BENEFIT_NAME"]);

                _restClient.BaseUrl = new Uri(_applicationStore.Properties["FITNESS_APP_SEARCH_INFO_URL"].ToString());

                IRestResponse<SearchInfo> response = (IRestResponse<SearchInfo>)await _restClient.ExecuteAsync<SearchInfo>(memberInfoRequest);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    searchInfoResponse = response.Data;
                    return searchInfoResponse;
                }
                else
                    throw new Exception(response.StatusDescription);
            }
            catch (Exception exc)
            {
                _fileLoggerService.Error("FitnessAppMemberRequest.GetSearchInfo Exception '{0}'", exc.Message);
                return searchInfoResponse;
            }
        }

        /// <summary>
        /// Exchanges the account access token for a fitness-app bearer token through a form-encoded
        /// POST of provider and oauth_token.
        /// </summary>
        public async Task<string> GetBearerToken()
        {
            try
            {
                string accessToken = await GetAccessToken();

                _restClient.BaseUrl = new Uri(_applicationStore.Properties["FITNESS_APP_MEMBER_AUTH_URL"].ToString());

                var request = new RestRequest(Method.POST) { Timeout = 10000 };
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("provider", _applicationStore.Properties["FITNESS_APP_MEMBER_AUTH_PROVIDER"].ToString());
                request.AddParameter("oauth_token", accessToken);
                var response = await _restClient.ExecuteAsync<BearerTokenResponse>(request);

                // An OK response with no parsed data yields just "Bearer " with nothing after it.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    return "Bearer " + response.Data?.BearerToken;
                else
                    throw new Exception(response.StatusDescription);
            }
            catch (Exception ex)
            {
                _fileLoggerService.Error("FitnessAppMemberRequest.GetBearerToken Exception '{0}'", ex.Message);
                _analyticsService.SendError(ex);
                // This empty string is the failure signal both fetches test for.
                return string.Empty;
            }
        }

        /// <summary>
        /// Shape of the auth response body; only BearerToken is read.
        /// </summary>
        public class BearerTokenResponse
        {
            public string BearerToken { get; set; }
            public string SessionId { get; set; }
            public string UserName { get; set; }
        }

        /// <summary>
        /// Renewal is awaited first so AccessToken is read only after it completes.
        /// </summary>
        public async Task<string> GetAccessToken()
        {
            await _accountContextService.RenewAccountContextAsync();
            return _accountContext.AccessToken;
        }
    }
}
