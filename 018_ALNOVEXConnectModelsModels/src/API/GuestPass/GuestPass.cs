/*
 * A guest pass record tied to a clinic; FitnessId is nullable, so it may be absent.
 */
namespace ALNOVEX.Connect.Models.Models.API.GuestPass
{
    public class GuestPass
    {
        public int Id { get; set; }
        public int ClinicId { get; set; }
        public int? FitnessId { get; set; }
        public string GuestPassUrl { get; set; }
        public string applicationName { get; set; }
    }
}
