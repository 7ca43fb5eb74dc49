/*
 * Contract that returns a DeviceInfo, whose HasNotch checks the model name.
 */
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;

namespace ALNOVEX.Mobile.Common.Services.Services.Interfaces
{
    public interface IDeviceInfoService
    {
        DeviceInfo GetDeviceInfo();
    }
}
