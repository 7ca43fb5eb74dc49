/*
 * Registration service contract: two registration calls that take a RegistrationContext, and a
 * verification call that takes the user record itself rather than its Dto wrapper. Each call
 * returns IResponse.
 */
using ALNOVEX.MobileIdentity.Models.Service.Registration;
using System.Threading.Tasks;
using ALNOVEX.MobileIdentity.Models.APIRequestModels.APIMobileIdentity;

namespace ALNOVEX.MobileIdentity.Services.Interfaces
{
    public interface IRegistrationService
    {
        Task<IResponse> Register(RegistrationContext context);

        Task<IResponse> UserRegister(RegistrationContext context);

        Task<IResponse> UserVerify(PostUserVerification context);
    }
}
