/*
 * Font weights from lightest to heaviest; UltraLight is the enum default and Regular the toast
 * default.
 */
namespace ALNOVEX.Mobile.Common.Services.Models.UserDialogs
{
    public enum EnumALNOVEXToastConfigFontWeight
    {
        UltraLight,
        Thin,
        Light,
        Regular,
        Medium,
        Semibold,
        Bold,
        Heavy,
        Black
    }
}
