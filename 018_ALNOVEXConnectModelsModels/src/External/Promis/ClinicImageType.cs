/*
 * Image kinds 1 to 4; Hero is 4 here but 5 in ApiClinicImageType.
 */
namespace ALNOVEX.Connect.Models.Models.External.Promis
{
    public enum ClinicImageType : short
    {
        Banner = 1,
        Profile = 2,
        Gallery = 3,
        Hero = 4
    }
}
