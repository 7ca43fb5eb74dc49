/*
 * One weekday's opening span, with times kept as strings, plus a by-appointment-only flag.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    [Serializable]
    public class ApiClinicHours
    {
        public string WeekDay { get; set; }
        public string FromTime { get; set; }
        public string ToTime { get; set; }
        public bool ByAppointOnly { get; set; }
    }
}
