/*
 * Fetches the current member's provisioned user record over HTTP. GetValidicUser first renews the
 * account context so that the bearer token read from IAccountContext is current. It then sends a
 * GET to the URL held in application properties, with MemberProgram as the product parameter, and
 * parses the body into GetVldUserResponse. Any exception ends in a logged error and a null result.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.HealthDataManager.Models;
using ALNOVEX.Mobile.HealthDataManager.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services;
using Prism.AppModel;
using RestSharp;
using System;
using System.Threading.Tasks;
using IAccountContextService = ALNOVEX.Mobile.SessionTracking.Utilities.Services.IAccountContextService;

namespace ALNOVEX.Mobile.HealthDataManager.Services.Implementations
{
    public class VLDUserProvisioningService : IVLDUserProvisioningService
    {
        IApplicationStore _applicationStore;
        IAccountContext _accountContext;
        IAccountContextService _accountContextService;
        IFileLoggerService _fileLoggerService;
        IRequestService _requestService;
        /// <summary>
        /// Starts empty and is set by callers such as the test harness before GetValidicUser runs;
        /// it is sent as the product query value.
        /// </summary>
        public string MemberProgram { get; set; } 

        public VLDUserProvisioningService(IApplicationStore applcationStore, 
            IAccountContext accountContext, 
            IAccountContextService accountContextService,
            IFileLoggerService fileLoggerService, 
            IRequestService requestService)
        {
            _applicationStore = applcationStore;
            _accountContext = accountContext;
            _accountContextService = accountContextService;
            _fileLoggerService = fileLoggerService;
            _requestService = requestService;

            MemberProgram = string.Empty;
        }

        public async Task<GetVldUserResponse> GetValidicUser()
        {
            try
            {
                _fileLoggerService.Info("Getting VLD credentials for member program: " + MemberProgram);

                // Renewal runs before the token is read. Its status is only logged, and the
                // request goes ahead whatever the status is.
                var renewStatus = await _accountContextService.RenewAccountContextAsync();
                _fileLoggerService.Info("Account Context Renewal: {0}", renewStatus);

                // A missing EXERCISE_REWARDS_USER_URL key throws here and ends in the catch block,
                // which returns null.
                var client = new RestClient(_applicationStore.Properties["EXERCISE_REWARDS_USER_URL"].ToString());
                // RestSharp timeout in milliseconds, so 5000 allows five seconds.
                client.Timeout = 5000;
                var request = new RestRequest(Method.GET);
                request.AddHeader("Authorization", "Bearer " + _accountContext.AccessToken);
                request.AddHeader("Cache-Control", "no-cache");
                request.AddHeader("Content-Type", "application/json");
                request.AddParameter("product", MemberProgram);
                IRestResponse response = await client.ExecuteTaskAsync(request);
                _fileLoggerService.Info("GET ValidicUser Succesfull:{0}, StatusCode:{1}", response.IsSuccessful, response.StatusCode);
                // The body is parsed even when IsSuccessful is false, so an error body yields an
                // object holding only the fields whose names match.
                return GetVldUserResponse.FromJson(response.Content);
            }
            catch (Exception e)
            {
                // Only the stack trace is logged, and callers must handle the null result.
                _fileLoggerService.Error("Unable to get VLDUser: {0}", e.StackTrace);
                return null;
            }
        }
    }
}
