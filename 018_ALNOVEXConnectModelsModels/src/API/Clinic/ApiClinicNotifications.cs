/*
 * Holds one flag, PayAtFacility, which is false when unset.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    [Serializable]
    public class ApiClinicNotifications
    {
        public bool PayAtFacility { get; set; }
    }
}
