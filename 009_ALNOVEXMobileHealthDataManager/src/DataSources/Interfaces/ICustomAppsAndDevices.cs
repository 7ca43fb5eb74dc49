/*
 * Contract for a source of supported devices: a settable list, plus SetDevices, which fills it.
 */
using System.Collections.Generic;
using ALNOVEX.Mobile.HealthDataManager.Models;

namespace ALNOVEX.Mobile.HealthDataManager.DataSources.Interfaces
{
    public interface ICustomAppsAndDevices
    {
        List<SupportedDevice> SupportedDevices { get; set; }

        void SetDevices();
    }
}
