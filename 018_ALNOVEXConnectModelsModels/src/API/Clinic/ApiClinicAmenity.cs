/*
 * One clinic amenity as an integer id, a description and a category id.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    [Serializable]
    public class ApiClinicAmenity
    {
        public int TechniqId { get; set; }
        public string TechniqDesc { get; set; }
        public int AmenityCategoryId { get; set; }
    }
}
