/*
 * Declares a platform hook that converts a pixel value to whole-number dp.
 */
namespace ALNOVEX.Shell.Helpers
{
    public interface IDeviceDisplay
    {
        int convertPxToDp(double pixelValue);
    }

}
