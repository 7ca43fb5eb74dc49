/*
 * Row model with text, image and command-parameter strings, all defaulting to empty rather than
 * null, plus an image-visibility flag.
 */
namespace ALNOVEX.Mobile.FitApp.UserProfile.CustomView
{
    public class InfoLabel
    {
        public string MainTitleText { get; set; } = string.Empty;
        public string SubTitleText { get; set; } = string.Empty;
        public string SubTitleImage { get; set; } = string.Empty;
        public string CommandParam { get; set; } = string.Empty;
        public bool HasSubTiltleImage { get; set; }
    }
}
