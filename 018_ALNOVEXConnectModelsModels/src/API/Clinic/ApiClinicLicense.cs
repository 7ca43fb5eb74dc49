/*
 * One license as a number and a state, both strings.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    [Serializable]
    public class ApiClinicLicense
    {
        public string LicenseNumber { get; set; }
        public string LicenseState { get; set; }
    }
}
