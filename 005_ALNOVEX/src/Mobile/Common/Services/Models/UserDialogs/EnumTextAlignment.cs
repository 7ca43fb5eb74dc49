/*
 * Label text alignments; Left is the enum default, Center the toast default.
 */
namespace ALNOVEX.Mobile.Common.Services.Models.UserDialogs
{
    public enum EnumTextAlignment
    {
        Left,
        Center,
        Right,
        Justified,
        Natural
    }
}
