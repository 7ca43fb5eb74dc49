/*
 * Reads the Android application context's display metrics to give the screen size in pixels and
 * its density in dpi, and to convert pixels to dp.
 */
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Android.Helpers
{
    /// <summary>
    /// Android IDisplayInfo: sizes in pixels from the application's display metrics.
    /// </summary>
    public class DisplayInfo : IDisplayInfo
    {
        public int GetDisplayWidth()
        {
            return global::Android.App.Application.Context.Resources.DisplayMetrics.WidthPixels;
        }

        public int GetDisplayHeight()
        {
            return global::Android.App.Application.Context.Resources.DisplayMetrics.HeightPixels;
        }

        public int GetDisplayDpi()
        {
            return global::Android.App.Application.Context.Resources.DisplayMetrics.DensityDpi;
        }

        public int ConvertPxToDp(double pixelValue)
        {
            // Divides by the density scale and truncates toward zero. For example, 300 px on a 2.0
            // density screen gives 150 dp, and 301 px also gives 150.
            return (int)(pixelValue / global::Android.App.Application.Context.Resources.DisplayMetrics.Density);
        }
    }
}
