/*
 * Async contract for fetching rewards and a plan summary as response models.
 */
using System.Threading.Tasks;
using ALNOVEX.Shell.Model;

namespace ALNOVEX.Shell.Helpers

{
    public interface IRewardsRequest
    {
        Task<RewardsResponse> GetRewards();
        Task<PlanSummaryResponse> GetPlanSummary();
    }
}
