/*
 * One search hit that puts clinic, address, distance, coordinates, rating and doctor fields in a
 * single flat record, so one result list can hold any kind of result.
 */
using System;
using Newtonsoft.Json;

namespace ALNOVEX.Connect.Models.Models.API.Search
{
    public class Location
    {
        public string ClinicName { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public int DocId { get; set; }
        public int ClinicId { get; set; }
        public int DrDocId { get; set; }
        public decimal Distance { get; set; }
        public string ClinicParentName { get; set; }
        public string InstructorName { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Tier, ReviewCount and Rating are nullable, so a missing value stays null rather than
        /// reading as zero.
        /// </summary>
        public int? Tier { get; set; }
        public decimal Lat { get; set; }
        public decimal Long { get; set; }
        public string ImageUrl { get; set; }
        public int? ReviewCount { get; set; }
        public decimal? Rating { get; set; }
        public bool ProfileImageFound { get; set; }

        /// <summary>
        /// JsonIgnore keeps this folder path out of JSON in both directions, so it is set only in
        /// code.
        /// </summary>
        [JsonIgnore]
        public string ImageFolderPath { get; set; }
        public string PaymentType { get; set; }
        public string DoctorName { get; set; }
        public string Phone { get; set; }
        public char? DoctorGender { get; set; }
        public int? DoctorGradYear { get; set; }
        public string Specialty { get; set; }
        public bool NewPatients { get; set; }
        /// <summary>
        /// EffDate is not nullable; when nothing sets it, it keeps DateTime.MinValue.
        /// </summary>
        public DateTime EffDate { get; set; }
        public string ServiceDesc { get; set; }
        public string ShortDesc { get; set; }
        /// <summary>
        /// ProfDistinction is an array here, while Clinic holds it as one string.
        /// </summary>
        public string[] ProfDistinction { get; set; }
        public short? ClubLevelTypeID { get; set; }
        public byte? CmsAcu { get; set; }
    }
}
