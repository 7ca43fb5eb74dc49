/*
 * Holds the relative logo path that ImageLogoService appends to the DorteVexBaseUrl property.
 */
namespace ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess
{
    public class CobrandColorLogo
    {
        public string CobrandLogoUrl { get; set; }
    }
}
