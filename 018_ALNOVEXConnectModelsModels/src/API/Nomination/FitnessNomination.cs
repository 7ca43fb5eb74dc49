/*
 * A nomination of a fitness facility, held as flat strings with an integer Id; nothing here checks
 * phone or website formats.
 */
namespace ALNOVEX.Connect.Models.Models.API.Nomination
{
    public class FitnessNomination
    {
        public int Id { get; set; }
        public string SendersName { get; set; }
        public string FacilityName { get; set; }
        public string FacilityAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string Website { get; set; }
        public string HealthPlanName { get; set; }
    }
}
