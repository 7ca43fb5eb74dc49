/*
 * Describes one provider or facility record. A Clinic root holds scalar details, single nested
 * objects and lists of the small detail classes below. The constructor creates fourteen of its
 * fifteen lists empty, so callers can enumerate them or add to them at once.
 * ClinicSupplierDiversity is not created there and stays null until assigned. The single objects
 * School, ClinicAdminAddress, MinAgeAccess, OfficeHandicapAccess and TransportAccess also stay
 * null, as do the lists nested inside the detail classes.
 */
using System;
using System.Collections.Generic;

namespace ALNOVEX.Connect.Models.Models.External.Promis
{
    public class Clinic
    {
        /// <summary>
        /// Languages and ClinicLanguages are separate List&lt;ClinicLanguage&gt; instances, so
        /// filling one leaves the other empty.
        /// </summary>
        public Clinic()
        {
            Languages = new List<ClinicLanguage>();
            Licenses = new List<ClinicLicense>();
            BoardQualifiedCerts = new List<ClinicBoardQualifiedCert>();
            Tiers = new List<ClinicTier>();
            Hours = new List<ClinicHours>();
            ClinicLanguages = new List<ClinicLanguage>();
            PicDetails = new List<ClinicImage>();
            Amenities = new List<ClinicAmenity>();
            SocialMediaLinks = new List<ClinicSocialMediaLink>();
            ClassSchedule = new List<ClinicClassSchedule>();
            SpecialtyCare = new List<ClinicSpecialtyCare>();
            SpecialtyRendered = new List<ClinicSpecialtyRendered>();
            BoardCertification = new List<ClinicBoardCertification>();
            Reimbursements = new List<ClinicReimbursement>();
        }
        public int DocId { get; set; }
        public int SpecialtyCode { get; set; }
        public string SpecialtyDesc { get; set; }
        public string ServiceDesc { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Gender { get; set; }
        public string Npi { get; set; }
        public List<ClinicLanguage> Languages { get; set; }
        public List<ClinicLicense> Licenses { get; set; }
        public ClinicSchool School { get; set; }
        public List<ClinicBoardQualifiedCert> BoardQualifiedCerts { get; set; }
        public List<ClinicBoardCertification> BoardCertification { get; set; }
        public int ClinicId { get; set; }
        public string ClinicName { get; set; }
        public ClinicAdminAddress ClinicAdminAddress { get; set; }
        /// <summary>
        /// ProfDistinction is one string here, while Location holds it as a string array, so
        /// copying between them needs a conversion.
        /// </summary>
        public string ProfDistinction { get; set; }
        public string NpiType2 { get; set; }
        /// <summary>
        /// Each ClinicTier pairs a NetCode with a FitTierId, and each ClinicReimbursement is also
        /// tagged by a NetCode.
        /// </summary>
        public List<ClinicTier> Tiers { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string EmailAddress { get; set; }
        public string InternetAddress { get; set; }
        public List<ClinicHours> Hours { get; set; }
        public List<ClinicLanguage> ClinicLanguages { get; set; }
        public string ClubMbrGenderDesc { get; set; }
        public ClinicMinAgeAccess MinAgeAccess { get; set; }
        /// <summary>
        /// GuestPass, NewPatients, PayFacility, OpenToPublic and TeleHealthService are strings, not
        /// bools, so the type checks no yes or no value; Location's NewPatients is a bool.
        /// </summary>
        public string GuestPass { get; set; }
        public string NewPatients { get; set; }
        public List<ClinicClassSchedule> ClassSchedule { get; set; }
        public List<ClinicAmenity> Amenities { get; set; }
        public string ClassScheduleUrl { get; set; }
        public List<ClinicSocialMediaLink> SocialMediaLinks { get; set; }
        /// <summary>
        /// PicFolder is held once for the clinic, while each ClinicImage in PicDetails holds only
        /// file names.
        /// </summary>
        public string PicFolder { get; set; }
        public List<ClinicImage> PicDetails { get; set; }
        public string PayFacility { get; set; }
        public ClinicOfficeHandicapAccess OfficeHandicapAccess { get; set; }
        public ClinicTransportAccess TransportAccess { get; set; }
        public string CulturalCompetency { get; set; }
        public List<ClinicSpecialtyCare> SpecialtyCare { get; set; }
        public List<ClinicSpecialtyRendered> SpecialtyRendered { get; set; }
        public string DocumentURL { get; set; }
        public string OpenToPublic { get; set; }
        /// <summary>
        /// EffectiveDate is not nullable, so when unset it reads as DateTime.MinValue.
        /// </summary>
        public DateTime EffectiveDate { get; set; }
        public string ClubLevelType { get; set; }
        public string TeleHealthService { get; set; }
        public string AccredDescription { get; set; }
        public List<ClinicSupplierDiversity> ClinicSupplierDiversity { get; set; }
        /// <summary>
        /// AnnualMaintenanceFee is nullable, so null stays distinct from a zero fee.
        /// </summary>
        public decimal? AnnualMaintenanceFee { get; set; }
        public List<ClinicReimbursement> Reimbursements { get; set; }
    }


    public class ClinicAmenity
    {
        public int TechniqId { get; set; }
        public string TechniqDesc { get; set; }
        public int AmenityCategoryId { get; set; }
    }

    public class ClinicBoardCertification
    {
        public string IssuingBoard { get; set; }
        public string Agency { get; set; }
    }

    public class ClinicBoardQualifiedCert
    {
        public string CertDescription { get; set; }
    }

    /// <summary>
    /// One class and its list of time ranges; FacilityTiming is not created here and is null until
    /// assigned.
    /// </summary>
    public class ClinicClassDetails
    {
        public string Name { get; set; }
        public List<ClinicFacilityTiming> FacilityTiming { get; set; }
    }

    /// <summary>
    /// A weekday entry for class schedules. WeekDay is an int here, unlike the string WeekDay in
    /// the API Schedule types, and IsClosed sits beside the class list.
    /// </summary>
    public class ClinicClassSchedule
    {
        public int WeekDay { get; set; }
        public bool IsClosed { get; set; }
        public List<ClinicClassDetails> ClassDetails { get; set; }
    }

    /// <summary>
    /// From and to times held as strings, with no parsing or ordering check.
    /// </summary>
    public class ClinicFacilityTiming
    {
        public string FromTime { get; set; }
        public string ToTime { get; set; }
    }

    /// <summary>
    /// Opening hours for one weekday with a single time range, unlike class details, which hold a
    /// list; ByAppointOnly is a byte, not a bool.
    /// </summary>
    public class ClinicHours
    {
        public int WeekDay { get; set; }
        public ClinicFacilityTiming FacilityTiming { get; set; }
        public byte ByAppointOnly { get; set; }
    }

    /// <summary>
    /// One image with three stored file names (original, thumbnail and crop), plus a type id and an
    /// order value.
    /// </summary>
    public class ClinicImage
    {
        public int ImgId { get; set; }
        public int ImgTypeId { get; set; }
        public int ImgOrder { get; set; }
        public string OrigImgName { get; set; }
        public string ThumbImgName { get; set; }
        public string CropImgName { get; set; }
    }

    public class ClinicLanguage
    {
        public int LangCode { get; set; }
        public string LangDesc { get; set; }
    }

    public class ClinicLicense
    {
        public string LicNumber { get; set; }
        public string LicState { get; set; }
    }

    /// <summary>
    /// Two minimum ages as ints, one with and one without a guardian; an unset age reads as zero.
    /// </summary>
    public class ClinicMinAgeAccess
    {
        public int MinAgeWithGuardian { get; set; }
        public int MinAgeWithoutGuardian { get; set; }
    }

    public class ClinicOfficeHandicapAccess
    {
        public string HandicapAccess { get; set; }
        public string HandicapBuilding { get; set; }
        public string HandicapParking { get; set; }
        public string HandicapRestroom { get; set; }
    }

    /// <summary>
    /// Membership and fee terms for one NetCode; the nullable fees keep null apart from zero, while
    /// ClubHop and IsMultiFacility are plain bools.
    /// </summary>
    public class ClinicReimbursement
    {
        public int NetCode { get; set; }
        public bool ClubHop { get; set; }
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

    /// <summary>
    /// School name and graduation year; GradYear is a non-nullable int, so an unset year reads as
    /// zero.
    /// </summary>
    public class ClinicSchool
    {
        public string EducName { get; set; }
        public int GradYear { get; set; }
    }

    public class ClinicSocialMediaLink
    {
        public int LinkTypeId { get; set; }
        public string LinkTypeDesc { get; set; }
        public string WebAddress { get; set; }
    }

    /// <summary>
    /// SpecialtyCare and SpecialtyRendered items share one Description shape but are separate
    /// types.
    /// </summary>
    public class ClinicSpecialtyCare
    {
        public string Description { get; set; }
    }

    public class ClinicSpecialtyRendered
    {
        public string Description { get; set; }
    }

    /// <summary>
    /// A supplier diversity entry whose type list is not created here and stays null until
    /// assigned.
    /// </summary>
    public class ClinicSupplierDiversity
    {
        public string SupplierDiversityDesc { get; set; }
        public List<ClinicSupplierDiversityTypes> SupplierDiversityTypes { get; set; }
    }

    public class ClinicSupplierDiversityTypes
    {
        public string SupplierDiversityTypeDesc { get; set; }
        public string Notes { get; set; }
    }

    /// <summary>
    /// Links a NetCode to a FitTierId; FitnessTier in the Ihis types carries a field of the same
    /// name.
    /// </summary>
    public class ClinicTier
    {
        public int NetCode { get; set; }
        public int FitTierId { get; set; }
    }

    public class ClinicTransportAccess
    {
        public string PublicTransport { get; set; }
        public string BusAccess { get; set; }
        public string SubwayAccess { get; set; }
        public string TrainAccess { get; set; }
        public string FerryAccess { get; set; }
        public string OtherTranspAccess { get; set; }
    }
}
