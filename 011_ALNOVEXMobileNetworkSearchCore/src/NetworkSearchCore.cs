/*
 * A Prism module whose work is all in RegisterTypes, which Prism runs before OnInitialized; each
 * type it adds is a single instance shared by everything that resolves it.
 */
using ALNOVEX.Mobile.NetworkSearch.Core.Helpers.Implementations;
using ALNOVEX.Mobile.NetworkSearch.Core.Helpers.Interfaces;
using ALNOVEX.Mobile.NetworkSearch.Core.Infrastructure;
using ALNOVEX.Mobile.NetworkSearch.Core.Logging;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.AnalyticsService;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.FeatureFlagService;
using Prism.Ioc;
using Prism.Modularity;

namespace ALNOVEX.Mobile.NetworkSearch.Core
{
    /// <summary>
    /// Registers this part's own store, logger and services; the HTTP, Google and search API
    /// services are registered by the Components module.
    /// </summary>
    public class NetworkSearchCore : IModule
    {
        /// <summary>
        /// Empty: the module does nothing once the container is built.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // One store for the container's lifetime, so every consumer reads and writes the same
            // values.
            containerRegistry.RegisterSingleton<IApplicationStore, ApplicationStore>();
            // Whatever resolves ILogger in this part gets DebugLogger.
            containerRegistry.RegisterSingleton<ILogger, DebugLogger>();
            containerRegistry.RegisterSingleton<IAppCenterAnalyticsService, AppCenterAnalyticsService>();
            containerRegistry.RegisterSingleton<ICrossConnectivityHelper, CrossConnectivityHelper>();
            containerRegistry.RegisterSingleton<IFeatureFlagService, FeatureFlagService>();
        }
    }
}
