/*
 * Declares a service that preloads an SVG image given its file name.
 */
using System;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.Helpers
{
    public interface IImageService
    {
        void PreloadSvg(String fileName);
    }
}
