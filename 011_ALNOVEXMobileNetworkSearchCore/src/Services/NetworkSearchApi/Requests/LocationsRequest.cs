/*
 * Holds location search criteria whose public property names become query-string keys when
 * NetworkSearchApi serializes the object by reflection. Renaming a property, including the
 * lowercase searchType, changes the parameter sent. Null strings and null arrays are omitted, and
 * arrays repeat their key once per element. Because zero exclusion is on, a latitude, page number,
 * specialty code or site id of 0 is never sent.
 */
namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.NetworkSearchApi.Requests
{
    public class LocationsRequest
    {
        public string searchType { get; set; }
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }
        public long Amenities { get; set; }
        public long Filters { get; set; }
        public decimal Distance { get; set; }
        public int SiteId { get; set; }
        /// <summary>
        /// Arrays start empty, so an untouched request adds no pairs for them and needs no null
        /// checks.
        /// </summary>
        public string[] Contracts { get; set; } = new string[0];
        public int[] NetCodes { get; set; } = new int[0];
        public int[] Tiers { get; set; } = new int[0];
        public int SpecialtyCode { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ClinicName { get; set; }
        public string LicenseNumber { get; set; }
        public string NPI { get; set; }
        public int PageNum { get; set; }
        public int PageSize { get; set; }
        public string[] PractitionerLanguage { get; set; } = new string[0];
        public string[] ClinicLanguage { get; set; } = new string[0];
        public LocationsRequest()
        { }
        /// <summary>
        /// Assignment is by name, but clinicLanguage comes before practitionerLanguage in the
        /// parameter list, so positional callers must follow this order. distanceValue is an int,
        /// so distances set here are whole numbers.
        /// </summary>
        public LocationsRequest(
            string SearchType,
            decimal latValue,
            decimal longValue,
            long amenityValue,
            long filterValue,
            int distanceValue,
            int siteIdValue,
            string[] contractsList,
            int[] netCodesList,
            int[] tiersList,
            int specialtyCode,
            string firstName,
            string lastName,
            string clinicName,
            string licenseNumber,
            string npi,
            int pageNum,
            int pageSize,
            string[] clinicLanguage,
            string[] practitionerLanguage
            )
        {
            searchType = SearchType;
            Latitude = latValue;
            Longitude = longValue;
            Amenities = amenityValue;
            Filters = filterValue;
            // The int widens to a decimal with scale 0; for example, 5 is sent as "Distance=5",
            // while 0 prints "0" and is dropped.
            Distance = distanceValue;
            SiteId = siteIdValue;
            // Null arrays passed in replace the empty defaults; CreateQueryString skips null
            // values, so nothing is sent either way.
            Contracts = contractsList;
            NetCodes = netCodesList;
            Tiers = tiersList;
            SpecialtyCode = specialtyCode;
            FirstName = firstName;
            LastName = lastName;
            ClinicName = clinicName;
            LicenseNumber = licenseNumber;
            NPI = npi;
            PageNum = pageNum;
            PageSize = pageSize;
            PractitionerLanguage = practitionerLanguage;
            ClinicLanguage = clinicLanguage;
        }
    }
}
