using System.Collections.Generic;

namespace ALNOVEX.Shell.Model
{
    /// <summary>
    /// Body of INCENTIVE_PLANS_URL; only the number of plans is read.
    /// </summary>
    public class PlanSummaryResponse
    {
        public List<object> Plans { get; set; }
    }

    /// <summary>
    /// Body of REWARDS_URL.
    /// </summary>
    public class RewardsResponse
    {
        public bool HasRewardTag { get; set; }
    }
}
