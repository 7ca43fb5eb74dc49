using ALNOVEX.Mobile.HealthDataManager.DataSources.Implementations;
using ALNOVEX.Mobile.HealthDataManager.DataSources.Interfaces;
using ALNOVEX.Mobile.HealthDataManager.Services.Implementations;
using ALNOVEX.Mobile.HealthDataManager.Services.Interfaces;
using ALNOVEX.Mobile.HealthDataManager.ViewModels;
using ALNOVEX.Mobile.HealthDataManager.Views;
using Prism.Ioc;

namespace ALNOVEX.Mobile.HealthDataManager
{
    public partial class HealthDataManager
    {
        /// <summary>
        /// The provisioning service is one instance because it keeps the member program set at
        /// login. The session manager is registered by the platform project.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IVLDUserProvisioningService, VLDUserProvisioningService>();
            containerRegistry.RegisterSingleton<ICustomAppsAndDevices, CustomAppsAndDevices>();
            containerRegistry.RegisterForNavigation<AppsAndDevicesPage, AppsAndDevicesPageViewModel>();
            containerRegistry.RegisterForNavigation<ConnectAppleWatchPage, ConnectAppleWatchPageViewModel>();
        }
    }
}
