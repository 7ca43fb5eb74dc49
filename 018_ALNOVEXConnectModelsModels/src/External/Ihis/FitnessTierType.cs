/*
 * A fitness tier type with an integer FitTierTypeId and a string Id.
 */
namespace ALNOVEX.Connect.Models.Models.External.Ihis
{
    public class FitnessTierType
    {
        public int FitTierTypeId { get; set; }
        public string Description { get; set; }
        public string Id { get; set; }
    }
}
