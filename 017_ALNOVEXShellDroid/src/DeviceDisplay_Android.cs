using Android.Content;
using ALNOVEX.Shell.Helpers;

namespace ALNOVEX.Shell.Droid
{
    /// <summary>
    /// Init must be called before convertPxToDp, which dereferences the static context.
    /// </summary>
    public class DeviceDisplay_Android : IDeviceDisplay
    {
        private static Context _context;

        public static void Init(Context context)
        {
            _context = context;
        }

        public int convertPxToDp(double pixelValue)
        {
            // Dividing by density and truncating gives dp. For example, 100 px at density 2.75
            // gives 36.
            return (int)(pixelValue / _context.Resources.DisplayMetrics.Density);
        }
    }
}
