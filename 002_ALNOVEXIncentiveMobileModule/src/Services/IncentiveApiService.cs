/*
 * Implements the incentive API service interface by keeping the API request service and
 * application store passed to its constructor. It also declares constants for an authentication
 * route and a bearer token provider name.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Prism.AppModel;

namespace ALNOVEX.Incentive.Mobile.Module.Services
{
    public class IncentiveApiService : IIncentiveApiService
    {
        //Routes
        private const string authenticateUrl = "/authenticate";

        //Bearer Token Provider Name
        private const string providerType = "bearertokenauthprovider";

        private readonly IAPIRequestService _apiRequestService;
        private readonly IApplicationStore _applicationStore;

        public IncentiveApiService(IAPIRequestService apiRequestService,
            IApplicationStore applicationStore)
        {
            _apiRequestService = apiRequestService;
            _applicationStore = applicationStore;
        }
    }
}
