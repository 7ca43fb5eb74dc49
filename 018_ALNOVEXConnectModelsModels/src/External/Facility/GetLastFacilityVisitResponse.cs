/*
 * A last-visit result that echoes DocId and ClinicId; LastDateVisited is nullable, so a missing
 * date stays null instead of defaulting to DateTime.MinValue.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.External.Facility
{
    public class GetLastFacilityVisitResponse
    {
        public int BenefitsMemberId { get; set; }
        public int DocId { get; set; }
        public int ClinicId { get; set; }
        public DateTime? LastDateVisited { get; set; }
        public string FacilityName { get; set; }
        public string ApplicationSid { get; set; }
        public string SourceTypeSid { get; set; }
    }
}
