/*
 * Six independent transport access flags for a clinic, each false unless set; PublicTransport is
 * not derived from the other five.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    [Serializable]
    public class ApiClinicTransportAccess
    {
        public bool PublicTransport { get; set; }
        public bool BusAccess { get; set; }
        public bool SubwayAccess { get; set; }
        public bool TrainAccess { get; set; }
        public bool FerryAccess { get; set; }
        public bool OtherTranspAccess { get; set; }
    }
}
