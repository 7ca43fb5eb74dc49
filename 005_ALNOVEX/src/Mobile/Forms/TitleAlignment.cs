/*
 * Title alignments; Start is the default value.
 */
namespace ALNOVEX.Mobile.Forms
{
    public enum TitleAlignment
    {
        Start,
        Center,
        End
    }
}
