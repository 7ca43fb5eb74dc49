/*
 * Logo part of the customization response: two flags copied into ImageLogoEntity, plus the nested
 * cobrand path.
 */
namespace ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess
{
    public class CustomLogo
    {
        public long Id { get; set; }
        public bool HideSiteLogo { get; set; }
        public bool IsCustomized { get; set; }
        public CobrandColorLogo CobrandColorLogo { get; set; }
    }
}
