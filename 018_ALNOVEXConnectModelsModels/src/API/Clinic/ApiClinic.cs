/*
 * Flat serializable record for one clinic that also carries person fields such as first and last
 * name, licenses, school and board certifications, along with address, hours, access, media and
 * fee data. Nested lists and objects use the other Clinic types and Schedule. The class has no
 * logic: every member is an auto-property, so reference members start as null and value members at
 * their defaults (0, false, DateTime.MinValue) unless a caller or deserializer sets them.
 * ApiClinicTier, declared beside it, holds one integer and is not used by any ApiClinic property.
 */
using System;
using System.Collections.Generic;
using ALNOVEX.Connect.Models.Models.API.Schedules;

namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    [Serializable]
    public class ApiClinic
    {
        public int DocId { get; set; }
        public int SpecialtyCode { get; set; }
        public string SpecialtyDescription { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Gender { get; set; }
        public string NPI { get; set; }
        public string[] Languages { get; set; }
        public List<ApiClinicLicense> Licenses { get; set; }
        public ApiClinicSchool School { get; set; }
        public string[] BoardQualifiedCerts { get; set; }
        public List<ApiClinicBoardCertification> BoardCertification { get; set; }
        public int ClinicId { get; set; }
        public string ClinicName { get; set; }
        public string InstructorName { get; set; }
        public string Type { get; set; }
        public string ProfDistinction { get; set; }
        public string NPIType2 { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string County { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string WebUrl { get; set; }
        public List<ApiClinicHours> Hours { get; set; }
        public string[] ClinicLanguages { get; set; }
        public string ClubMbrGenderDesc { get; set; }
        /// <summary>
        /// Both age limits are plain ints, so an unset limit reads as 0, not as missing.
        /// </summary>
        public int MinAgeWithGuardian { get; set; }
        public int MinAgeWithoutGuardian { get; set; }
        public bool GuestPass { get; set; }
        public bool NewPatients { get; set; }
        public string BannerUrl { get; set; }
        public bool BannerImageFound { get; set; }
        public string ProfileUrl { get; set; }
        public bool ProfileImageFound { get; set; }
        /// <summary>
        /// Nullable, so a missing network code stays null instead of 0; ApiClinicReimbursement has
        /// its own non-nullable NetCode.
        /// </summary>
        public int? NetCode { get; set; }
        /// <summary>
        /// Nullable int, not the ApiClinicTier class declared below.
        /// </summary>
        public int? Tier { get; set; }
        public List<ApiClinicAmenity> Amenities { get; set; }
        public List<ApiClinicSocialMediaLink> SocialMedia { get; set; }
        public Schedule Schedule { get; set; }
        /// <summary>
        /// Photos, Thumbnails and Heroes share the Photo type; each Photo also carries its own
        /// ImageType.
        /// </summary>
        public List<Photo> Photos { get; set; }
        public List<Photo> Thumbnails { get; set; }
        public List<Photo> Heroes { get; set; }
        public ApiClinicNotifications Notifications { get; set; }
        public ApiClinicOfficeHandicapAccess OfficeHandicapAccess { get; set; }
        public ApiClinicTransportAccess TransportAccess { get; set; }
        public bool CulturalCompetency { get; set; }
        public string[] SpecialtyCareList { get; set; }
        public string[] SpecialtyRenderedList { get; set; }
        public string DocumentUrl { get; set; }
        public string ProviderName { get; set; }
        public bool OpenToPublic { get; set; }
        /// <summary>
        /// Non-nullable, so an unset date is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime EffectiveDate { get; set; }
        public string ClubLevelType { get; set; }
        public string TeleHealthService { get; set; }
        public string AccredDescription { get; set; }
        public List<ApiClinicSupplierDiversity> ClinicSupplierDiversity { get; set; }
        /// <summary>
        /// Nullable decimal: null means no fee given, which is distinct from a fee of 0.
        /// </summary>
        public decimal? AnnualMaintenanceFee { get; set; }
        public List<ApiClinicReimbursement> Reimbursements { get; set; }
    }

	public class ApiClinicTier
	{
        public int FitTierId { get; set; }
	}
}
