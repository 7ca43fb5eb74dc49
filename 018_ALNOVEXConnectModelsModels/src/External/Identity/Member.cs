/*
 * Member identity and plan fields, all held as strings, including AddDate and MemberId.
 */
using System.Collections.Generic;

namespace ALNOVEX.Connect.Models.Models.External.Identity
{
    public class Member
    {
        public string Id { get; set; }
        public string MemberId { get; set; }
        public string EligPlanId { get; set; }
        public string HealthPlanName { get; set; }
        public string EligMemberSuffix { get; set; }
        public string GroupNumber { get; set; }
        public string GroupName { get; set; }
        public string CS1 { get; set; }
        public string AddDate { get; set; }
        public string MemberPersonalInfo { get; set; }
        /// <summary>
        /// Contracts is not created here, so it is null until a caller or deserializer assigns it.
        /// </summary>
        public List<string> Contracts { get; set; }
    }
}
