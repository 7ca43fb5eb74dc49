using System.Collections.Generic;
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using FFImageLoading.Svg.Forms;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.Services
{
    /// <summary>
    /// Keeps an SVG image source per file name once asked to preload it.
    /// </summary>
    public class SvgImageService : IImageService
    {
        private readonly Dictionary<string, SvgImageSource> _preloaded = new Dictionary<string, SvgImageSource>();

        public void PreloadSvg(string fileName)
        {
            if (!_preloaded.ContainsKey(fileName))
            {
                _preloaded[fileName] = SvgImageSource.FromFile(fileName);
            }
        }
    }
}
