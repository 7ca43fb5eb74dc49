/*
 * Fetches the incentive plan summary and the rewards for the signed-in account. Each fetch first
 * gets a bearer token from GetBearerToken, which renews the account context and posts its access
 * token with a provider to the incentives auth URL. The fetch then sends a GET with that token in
 * the Authorization header and parses the body with Json.NET. Every request builds its own
 * RestClient, so calls share no client state. A non-OK data response gives an empty response
 * object without logging, while exceptions are logged and also give the empty object.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using Newtonsoft.Json;
using Prism.AppModel;
using RestSharp;

namespace ALNOVEX.Shell.Helpers
{
    public class RewardsRequest : IRewardsRequest
    {
        private readonly IApplicationStore _applicationStore;

        private readonly IAccountContextService _accountContextService;

        private readonly IAccountContext _accountContext;

        private readonly IFileLoggerService _fileLoggerService;

        public RewardsRequest(ApplicationStore applicationStore,
            IAccountContextService accountContextService,
            IAccountContext accountContext,
            IFileLoggerService fileLoggerService)
        {
            _applicationStore = applicationStore;
            _accountContextService = accountContextService;
            _accountContext = accountContext;
            _fileLoggerService = fileLoggerService;
        }

        /// <summary>
        /// Parsed with Json.NET from the auth response body; only BearerToken is read.
        /// </summary>
        public class BearerTokenResponse
        {
            public string BearerToken { get; set; }
            public string SessionId { get; set; }
            public string UserName { get; set; }
        }

        public class TokenResponse
        {
            public string Access_Token { get; set; }
            public int Expires_In { get; set; }
            public string Token_Type { get; set; }
        }

        public async Task<Model.PlanSummaryResponse> GetPlanSummary()
        {
            Model.PlanSummaryResponse planSumResp = new Model.PlanSummaryResponse();

            try
            {
                // A failed token exchange gives an empty string, and the GET below still runs with
                // that empty Authorization value.
                var bearerToken = await GetBearerToken();
                // Built per call; an exception from the property lookup or the URL goes to the
                // catch below.
                var planSummaryClient = new RestClient(_applicationStore.Properties["INCENTIVE_PLANS_URL"].ToString());
                var planSumRequest = new RestRequest(Method.GET);

                planSumRequest.AddHeader("Authorization", bearerToken);

                IRestResponse planSumResponse = await planSummaryClient.ExecuteTaskAsync(planSumRequest);

                if (planSumResponse.StatusCode == HttpStatusCode.OK)
                {
                    // An OK response with an empty body deserializes to null, and that null is
                    // returned instead of the empty object.
                    planSumResp = JsonConvert.DeserializeObject<Model.PlanSummaryResponse>(planSumResponse.Content);
                }
            }
            catch (Exception ex)
            {
                _fileLoggerService.Error("RewardsRequest.GetPlanSummary Exception: {0}", ex.Message);
                // Nothing is assigned before a throw can happen, so this is still the new empty
                // object.
                return planSumResp;
            }
            return planSumResp;
        }

        public async Task<Model.RewardsResponse> GetRewards()
        {
            Model.RewardsResponse rewardsResp = new Model.RewardsResponse();

            try
            {
                var rewardsClient = new RestClient(_applicationStore.Properties["REWARDS_URL"].ToString());
                var bearerToken = await GetBearerToken();
                var rewardsRequest = new RestRequest(Method.GET);

                rewardsRequest.AddHeader("Authorization", bearerToken);

                IRestResponse rewardsResponse = await rewardsClient.ExecuteTaskAsync(rewardsRequest);

                if (rewardsResponse.StatusCode == HttpStatusCode.OK)
                {
                    // As in GetPlanSummary, an empty OK body gives null here.
                    rewardsResp = JsonConvert.DeserializeObject<Model.RewardsResponse>(rewardsResponse.Content);
                }
            }
            catch (Exception ex)
            {
                _fileLoggerService.Error("RewardsRequest.GetRewards Exception: {0}", ex.Message);
                return rewardsResp;
            }
            return rewardsResp;
        }

        /// <summary>
        /// Has no catch of its own, so its exceptions propagate; for both fetches they land in the
        /// fetch's catch block.
        /// </summary>
        public async Task<string> GetBearerToken()
        {
            var accessToken = await GetAccessToken();

            var tokenClient = new RestClient()
            {
                BaseUrl = new Uri(_applicationStore.Properties["INCENTIVES_AUTH_URL"].ToString()),
            };

            var request = new RestRequest(Method.POST);

            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("provider", _applicationStore.Properties["INCENTIVES_AUTH_PROVIDER"].ToString());
            request.AddParameter("oauth_token", accessToken);

            // RestSharp reports transport failures in the response instead of throwing, so they
            // show up as a non-OK status and give the empty string.
            var response = await tokenClient.ExecuteTaskAsync(request);

            // An OK body that deserializes to null makes this throw a NullReferenceException.
            return response.StatusCode == HttpStatusCode.OK ?
                "Bearer " + JsonConvert.DeserializeObject<BearerTokenResponse>(response.Content).BearerToken :
                string.Empty;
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
