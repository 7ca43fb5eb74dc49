using System.Threading.Tasks;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.CustomerService.Models;

namespace ALNOVEX.Mobile.CustomerService.Services
{
    /// <summary>
    /// The terms of use (EULA): their text, the signed-in user's current agreement and its
    /// acceptance.
    /// </summary>
    public interface IUserAgreementService
    {
        Task<string> GetEULAContentAsync();

        /// <summary>
        /// The current agreement for the signed-in user; Agreed tells whether it was accepted.
        /// </summary>
        Task<UserAgreementDto> GetUserAgreementAsync(IAccountContext accountContext);

        Task UpdateUserAgreementAsync(PutUserAgreementRequest request, IAccountContext accountContext);
    }
}
