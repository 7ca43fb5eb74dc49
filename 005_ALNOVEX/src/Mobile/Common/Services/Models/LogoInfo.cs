/*
 * Data shapes for logo settings: a wrapper holding one Logo, which has an id, a hide flag and two
 * logo URLs.
 */
namespace ALNOVEX.Mobile.Common.Services.Models
{
    public class LogoInfo
    {
        public Logo Logo { get; set; }
    }

    public class Logo
    {
        public string Id { get; set; }
        public bool HideSiteLogo { get; set; }
        public string CobrandColorLogoUrl { get; set; }
        public string CobrandWhiteLogoUrl { get; set; }
    }
}
