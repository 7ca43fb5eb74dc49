/*
 * Tier fee data wrapped in FeesAndTiers: a home annual fee and the available tiers, each with
 * annual, setup and monthly fees.
 */
using System.Collections.Generic;

namespace ALNOVEX.Connect.Models.Models.External.Subscription
{
    public class MemberSubscriptionTierFeeList
    {
        public FeesAndTiers FeesAndTiers { get; set; }
    }

    public class FeesAndTiers
    {
        public FeesAndTiers()
        {
            // Starting with an empty list keeps AvailableTiers non-null, but its IEnumerable type
            // lets callers enumerate it, not add to it.
            AvailableTiers = new List<AvailableTier>();
        }
        public decimal HomeAnnualFee { get; set; }
        public IEnumerable<AvailableTier> AvailableTiers { get; set; }
    }

    public class AvailableTier
    {
        public int Tier { get; set; }
        public decimal AnnualFee { get; set; }
        public decimal SetupFee { get; set; }
        public decimal MonthlyFee { get; set; }
        public bool MultiFacilityAllowed { get; set; }
    }
}
