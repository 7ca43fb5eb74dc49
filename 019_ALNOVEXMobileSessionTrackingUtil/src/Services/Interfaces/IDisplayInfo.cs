/*
 * Contract for reading screen width, height and DPI, and for converting a pixel value to dp.
 */
namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces
{
    public interface IDisplayInfo
    {
        int GetDisplayWidth();

        int GetDisplayHeight();

        int GetDisplayDpi();

        int ConvertPxToDp(double pixelValue);
    }
}
