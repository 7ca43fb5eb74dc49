/*
 * One fee and membership option row for a clinic, with network code, tax details and option text.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    [Serializable]
    public class ApiClinicReimbursement
    {
        public int NetCode { get; set; }
        public bool ClubHop { get; set; }
        /// <summary>
        /// The three fee amounts are nullable, so a missing fee stays null rather than 0.
        /// </summary>
        public decimal? MemberMonthlyFee { get; set; }
        public decimal? MaxReimbursement { get; set; }
        public decimal? AlnovexEnrollmentFee { get; set; }
        public bool IsMultiFacility { get; set; }
        public string PaymentType { get; set; }
        public string TaxCode { get; set; }
        public string TaxCategory { get; set; }
        public int MembershipOptionId { get; set; }
        public string MembershipOptionDescription { get; set; }
        public string MembershipOptionDetail { get; set; }
    }
}
