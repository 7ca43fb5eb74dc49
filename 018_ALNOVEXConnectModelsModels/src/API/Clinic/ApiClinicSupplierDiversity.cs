/*
 * Two-level supplier diversity data: each ApiClinicSupplierDiversity holds a description and a
 * list of ApiClinicSupplierDiversityTypes, each with its own description and notes.
 */
using System;
using System.Collections.Generic;

namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    [Serializable]
    public class ApiClinicSupplierDiversity
    {
        public string SupplierDiversityDesc { get; set; }
        public List<ApiClinicSupplierDiversityTypes> SupplierDiversityTypes { get; set; }
    }

    [Serializable]
    public class ApiClinicSupplierDiversityTypes
    {
        public string SupplierDiversityTypeDesc { get; set; }
        public string Notes { get; set; }
    }
}
