// Stand-in for FFImageLoading.Forms.Platform's CachedImageRenderer: only the start-up call the
// Android activity makes. CachedImage is shown as a plain Forms Image.
namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}
