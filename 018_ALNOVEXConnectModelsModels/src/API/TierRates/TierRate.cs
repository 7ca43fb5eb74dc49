/*
 * Monthly and annual decimal rates for one tier number, with a record Id.
 */
namespace ALNOVEX.Connect.Models.Models.API.TierRates
{
    public class TierRate
    {
        public int Id { get; set; }
        public int Tier { get; set; }
        public decimal MonthlyRate { get; set; }
        public decimal AnnualRate { get; set; }
    }
}
