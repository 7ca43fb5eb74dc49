// Stand-in for FFImageLoading.Svg.Forms: SvgCachedImage (a CachedImage) and SvgImageSource, which
// wraps the image source the SVG comes from (address, file or text); nothing is rasterised.
using System;
using System.IO;
using System.Text;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }

    public class SvgImageSource : StreamImageSource
    {
        public SvgImageSource(Xamarin.Forms.ImageSource imageSource)
        {
            ImageSource = imageSource;
            // An address or file source gives a null stream here, while FFImageLoading fetches the
            // SVG from it.
            Stream = cancellationToken => imageSource is StreamImageSource streamSource
                ? streamSource.Stream(cancellationToken)
                : System.Threading.Tasks.Task.FromResult<Stream>(null);
        }

        public Xamarin.Forms.ImageSource ImageSource { get; }

        public static SvgImageSource FromUri(Uri uri)
        {
            return new SvgImageSource(Xamarin.Forms.ImageSource.FromUri(uri));
        }

        public static SvgImageSource FromFile(string file)
        {
            return new SvgImageSource(Xamarin.Forms.ImageSource.FromFile(file));
        }

        public static SvgImageSource FromSvgString(string svg)
        {
            return new SvgImageSource(Xamarin.Forms.ImageSource.FromStream(() => new MemoryStream(Encoding.UTF8.GetBytes(svg))));
        }
    }
}
