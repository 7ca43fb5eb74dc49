/*
 * Groups a list of ApiClinicAmenity records under one Amenities property.
 */
using System.Collections.Generic;

namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    public class ApiClinicAmenities
    {
        public List<ApiClinicAmenity> Amenities { get; set; }
    }
}
