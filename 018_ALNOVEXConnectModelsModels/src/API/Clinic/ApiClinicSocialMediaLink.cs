/*
 * One social media link: an integer id, a description and a URL.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    [Serializable]
    public class ApiClinicSocialMediaLink
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public string Url { get; set; }
    }
}
