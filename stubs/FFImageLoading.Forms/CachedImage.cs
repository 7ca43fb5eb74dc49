// Stand-in for FFImageLoading.Forms' CachedImage: a plain Forms Image (nothing is cached, so
// invalidating a cache has nothing to drop).
using System.Threading.Tasks;
using FFImageLoading.Cache;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static Task InvalidateCache(ImageSource source, CacheType cacheType, bool removeSimilar = false)
        {
            return Task.CompletedTask;
        }
    }
}
