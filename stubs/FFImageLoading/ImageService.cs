// Stand-in for FFImageLoading's ImageService, Configuration, IMiniLogger and CacheType: the start-up
// configuration call the Android activity makes. Nothing is downloaded or cached.
using System;
using FFImageLoading.Config;

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public Configuration Config { get; private set; } = new Configuration();

        public void Initialize(Configuration configuration)
        {
            Config = configuration;
        }
    }
}

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public FFImageLoading.Helpers.IMiniLogger Logger { get; set; }
    }
}

namespace FFImageLoading.Helpers
{
    public interface IMiniLogger
    {
        void Debug(string message);

        void Error(string errorMessage);

        void Error(string errorMessage, Exception ex);
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        All
    }
}
