/*
 * The DocId, NetCode and ClinicId integers sent to look up a last facility visit.
 */
namespace ALNOVEX.Connect.Models.Models.External.Facility
{
    public class GetLastFacilityVisitRequest
    {
        public int DocId { get; set; }
        public int NetCode { get; set; }
        public int ClinicId { get; set; }
    }
}
