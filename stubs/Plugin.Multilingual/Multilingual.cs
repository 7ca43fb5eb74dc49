// Stand-in for Plugin.Multilingual: the current culture of the process.
using System.Globalization;

namespace Plugin.Multilingual
{
    public interface IMultilingual
    {
        CultureInfo CurrentCultureInfo { get; }

        CultureInfo DeviceCultureInfo { get; }
    }

    public static class CrossMultilingual
    {
        public static IMultilingual Current { get; } = new MultilingualImplementation();
    }

    internal class MultilingualImplementation : IMultilingual
    {
        public CultureInfo CurrentCultureInfo => CultureInfo.CurrentUICulture;

        /// <summary>
        /// The process culture, not read from the device settings.
        /// </summary>
        public CultureInfo DeviceCultureInfo => CultureInfo.CurrentCulture;
    }
}
