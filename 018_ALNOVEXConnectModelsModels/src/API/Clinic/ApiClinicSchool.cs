/*
 * A school name and an integer graduation year, which is 0 when unset.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    [Serializable]
    public class ApiClinicSchool
    {
        public string Name { get; set; }
        public int GradYear { get; set; }
    }
}
