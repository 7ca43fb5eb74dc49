/*
 * Image kinds stored as short values 1 to 5, used by Photo.ImageType.
 */
namespace ALNOVEX.Connect.Models.Models.API.Clinic
{
    public enum ApiClinicImageType : short
    {
        Banner = 1,
        Profile = 2,
        Thumbnail = 3,
        Photo = 4,
        Hero = 5
    }
}
