/*
 * A fitness tier with both an integer FitTierId and a string Id.
 */
namespace ALNOVEX.Connect.Models.Models.External.Ihis
{
    public class FitnessTier
    {
        public int FitTierId { get; set; }
        public string Description { get; set; }
        public string Id { get; set; }
    }
}
