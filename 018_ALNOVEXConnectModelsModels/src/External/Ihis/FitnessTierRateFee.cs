/*
 * One tier rate and fee row that nests its FitnessTierType and FitnessTier objects, each null
 * until assigned.
 */
namespace ALNOVEX.Connect.Models.Models.External.Ihis
{
    public class FitnessTierRateFee
    {
        public int FitTierRateId { get; set; }
        public FitnessTierType FitnessTierType { get; set; }
        public FitnessTier FitnessTier { get; set; }
        /// <summary>
        /// The fees are non-nullable decimals, so an unset fee reads as zero.
        /// </summary>
        public decimal MonthlyRate { get; set; }
        public bool MultiFacilityUse { get; set; }
        public decimal AnnualFee { get; set; }
        public decimal HomeKitFee { get; set; }
        public string BenefitCode { get; set; }
        public bool FacilityCollectCopay { get; set; }
        public int Id { get; set; }
        public bool IsFullyHydrated { get; set; }
    }
}
