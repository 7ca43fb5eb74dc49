/*
 * Shapes the member response: the member record with its ids, group, plan, contracts and benefit
 * flags, plus a logo address.
 */
using System.Collections.Generic;

namespace ALNOVEX.Shell.Model
{
    /// <summary>
    /// Body of FITNESS_APP_MEMBER_URL: the member record and the client's logo address.
    /// </summary>
    public class FitnessAppMemberResponse
    {
        public Member member { get; set; }
        public string Logo { get; set; }
    }

    public class Member
    {
        public string MemberId { get; set; }
        public string GroupNumber { get; set; }
        public string EligPlanID { get; set; }
        public List<string> Contracts { get; set; }
        public string BenefitAttributeName { get; set; }
        /// <summary>
        /// Nullable, so a value left unset stays null and can be told apart from false.
        /// </summary>
        public bool? Connected { get; set; }
        public BenefitAttributesList BenefitAttributesList { get; set; }
    }

    public class BenefitAttributesList
    {
        /// <summary>
        /// Null likewise means not given, as distinct from false.
        /// </summary>
        public bool? HasIncentives { get; set; }
    }
}
