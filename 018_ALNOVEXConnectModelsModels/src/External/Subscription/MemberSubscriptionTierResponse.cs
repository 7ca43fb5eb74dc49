/*
 * Four fixed tier slots, tier1 to tier4, each holding one Tier's fees.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.External.Subscription
{
    [Serializable]
    public class MemberSubscriptionTierResponse
    {
        public Tier tier1 { get; set; }
        public Tier tier2 { get; set; }
        public Tier tier3 { get; set; }
        public Tier tier4 { get; set; }
    }

    [Serializable]
    public class Tier
    {
        public decimal monthlyFee { get; set; }
        public decimal annualFee { get; set; }
        public decimal setupFee { get; set; }
        /// <summary>
        /// This property differs from its class name Tier only by case. C# forbids a member named
        /// the same as its enclosing type, so renaming it to Tier would not compile.
        /// </summary>
        public int tier { get; set; }
        public bool multiFacilityAllowed { get; set; }
    }
}
