/*
 * A specialty description with its integer Specialty_Code and extra Info text.
 */
namespace ALNOVEX.Connect.Models.Models.API.Specialties
{
    public class Specialty
    {
        public string Description { get; set; }
        public int Specialty_Code { get; set; }
        public string Info { get; set; }
    }
}
