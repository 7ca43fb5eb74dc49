using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.CustomerService.Models;
using Prism.AppModel;

namespace ALNOVEX.Mobile.CustomerService.Services
{
    /// <summary>
    /// Calls the customer-service API at TERMS_CUSTOMER_SERVICE_URL: the terms text without a
    /// token, and the signed-in user's agreement with the access token.
    /// </summary>
    public class UserAgreementService : IUserAgreementService
    {
        private readonly IAPIRequestService _apiRequestService;
        private readonly IApplicationStore _appStore;

        public UserAgreementService(IAPIRequestService apiRequestService, IApplicationStore appStore)
        {
            _apiRequestService = apiRequestService;
            _appStore = appStore;
        }

        private string BaseUrl => _appStore.Properties["TERMS_CUSTOMER_SERVICE_URL"].ToString().TrimEnd('/');

        public async Task<string> GetEULAContentAsync()
        {
            var response = await _apiRequestService.GetAsync<UserAgreementResponse>(BaseUrl + "/site-content/user-agreement", null, null);
            return response?.UserAgreement?.Content;
        }

        public async Task<UserAgreementDto> GetUserAgreementAsync(IAccountContext accountContext)
        {
            var response = await _apiRequestService.GetAsync<UserAgreementResponse>(BaseUrl + "/user-agreement", accountContext.AccessToken, null);
            return response?.UserAgreement;
        }

        public async Task UpdateUserAgreementAsync(PutUserAgreementRequest request, IAccountContext accountContext)
        {
            // A failed status throws, so the terms page keeps Accept enabled and shows its alert.
            await _apiRequestService.PutAsync(BaseUrl + "/user-agreement", request, accountContext.AccessToken, null);
        }
    }
}
