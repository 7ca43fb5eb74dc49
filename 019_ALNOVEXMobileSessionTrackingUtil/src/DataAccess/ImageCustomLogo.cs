/*
 * Top-level type for the customization image response; ImageLogoService reads only CustomLogo.
 */
namespace ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess
{
    public class ImageCustomLogo
    {
        public CustomLogo CustomLogo { get; set; }
    }
}
