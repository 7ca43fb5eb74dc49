/*
 * Wraps a FitnessTierRateFee list, which stays null until assigned.
 */
using System.Collections.Generic;

namespace ALNOVEX.Connect.Models.Models.External.Ihis
{
    public class FitnessTierRateFeeList
    {
        public List<FitnessTierRateFee> FitnessTierRateFees { get; set; }
    }
}
