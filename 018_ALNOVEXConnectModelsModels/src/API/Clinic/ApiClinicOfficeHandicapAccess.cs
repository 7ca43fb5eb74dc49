/*
 * Four separate accessibility flags for a clinic office; each is false unless set, so an unknown
 * value reads as no access.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    [Serializable]
    public class ApiClinicOfficeHandicapAccess
    {
        public bool HandicapAccess { get; set; }
        public bool HandicapBuilding { get; set; }
        public bool HandicapParking { get; set; }
        public bool HandicapRestroom { get; set; }
    }
}
