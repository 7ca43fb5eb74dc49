/*
 * Four gradient directions; LeftToRight is the default value.
 */
namespace ALNOVEX.Mobile.Forms
{
    public enum GradientDirection
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop
    }
}
