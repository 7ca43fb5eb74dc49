using System.Collections.Generic;

namespace ALNOVEX.Mobile.SessionTracker.Models
{
    /// <summary>
    /// Facilities found around a position by the network search.
    /// </summary>
    public class FacilitiesListResponse
    {
        public List<FacilityResponse> Locations { get; set; }
    }

    /// <summary>
    /// One facility of a search; the settable display fields are filled by the home page.
    /// </summary>
    public class FacilityResponse
    {
        public int ClinicId { get; set; }
        public string DocId { get; set; }
        public string ClinicParentName { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string PhoneNumber { get; set; }
        public string ImageUrl { get; set; }
        public double Lat { get; set; }
        public double Long { get; set; }
        /// <summary>Miles from the searched position.</summary>
        public double? Distance { get; set; }

        public string DistanceFromMe { get; set; }
        public string FriendlyAddress { get; set; }
        public string BannerImage { get; set; }
        public bool WithinVicinity { get; set; }
    }

    /// <summary>
    /// The clinic record that carries a facility's banner.
    /// </summary>
    public class FacilityBannerImage
    {
        public BannerClinic Clinic { get; set; }

        public class BannerClinic
        {
            public string bannerUrl { get; set; }
        }
    }
}
