/*
 * Image record tying a name and URL to an ApiClinicImageType.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    [Serializable]
    public class Photo
    {
        /// <summary>
        /// Parameterless constructor lets deserializers and object initializers create an empty
        /// Photo.
        /// </summary>
        public Photo()
        {
        }

        public Photo(ApiClinicImageType imageType, string name, string url)
        {
            ImageType = imageType;
            Name = name;
            Url = url;
        }

        public ApiClinicImageType ImageType { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
    }
}
