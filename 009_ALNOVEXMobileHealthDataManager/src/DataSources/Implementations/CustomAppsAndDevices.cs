/*
 * Supplies the fixed list of connectable health sources. The constructor calls SetDevices, which
 * assigns a new list to SupportedDevices, so every instance starts filled. A later call throws
 * away any changes made to the old list.
 */
using System.Collections.Generic;
using ALNOVEX.Mobile.HealthDataManager.DataSources.Interfaces;
using ALNOVEX.Mobile.HealthDataManager.Models;

namespace ALNOVEX.Mobile.HealthDataManager.DataSources.Implementations
{
    public class CustomAppsAndDevices : ICustomAppsAndDevices
    {
        public CustomAppsAndDevices()
        {
            SetDevices();
        }

        public List<SupportedDevice> SupportedDevices { get; set; }

        public void SetDevices()
        {
            SupportedDevices = new List<SupportedDevice>
            {
                new SupportedDevice
                {
                    // The single entry pairs an image name, a display name, a command parameter
                    // and a database key.
                    ImageSource = "connect_apple_health",
                    DeviceName = "Apple Health + Apple Watch",
                    CommandParameter = "ConnectAppleWatchPage",
                    DatabaseEntry = "hkEnabled"
                }
            };
        }
    }
}
