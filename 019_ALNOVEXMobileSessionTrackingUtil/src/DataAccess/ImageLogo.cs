/*
 * Carries display settings for a logo: visibility, source text, its source type, and an optional
 * cache duration.
 */
using System;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess
{
    public class ImageLogo
    {
        public bool DisplayLogo { get; set; }
        public string ImageSource { get; set; }
        public Constants.ImageSourceType ImageSourceType { get; set; }
        public TimeSpan? CacheDuration { get; set; }
    }
}
