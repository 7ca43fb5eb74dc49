/*
 * Contract for fetching the Validic user asynchronously, with a settable MemberProgram string
 * alongside it.
 */
using System.Threading.Tasks;
using ALNOVEX.Mobile.HealthDataManager.Models;

namespace ALNOVEX.Mobile.HealthDataManager.Services.Interfaces
{
    public interface IVLDUserProvisioningService
    {
        string MemberProgram { get; set; }

        Task<GetVldUserResponse> GetValidicUser();
    }
}
