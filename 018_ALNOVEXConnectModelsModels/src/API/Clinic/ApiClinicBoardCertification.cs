/*
 * One board certification, given as the issuing board and an agency name.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    [Serializable]
    public class ApiClinicBoardCertification
    {
        public string IssuingBoard { get; set; }
        public string Agency { get; set; }
    }
}
