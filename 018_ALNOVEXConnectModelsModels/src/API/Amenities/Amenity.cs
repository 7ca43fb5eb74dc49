/*
 * One amenity: a long id, a name and a category text.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.API.Amenities
{
    [Serializable]
    public class Amenity
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
    }
}
