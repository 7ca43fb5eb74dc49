using ALNOVEX.Mobile.AppVersionChecker.Services;
using Prism.Ioc;
using Prism.Modularity;

namespace ALNOVEX.Mobile.AppVersionChecker
{
    /// <summary>
    /// Registers the version check that App resolves on start and resume.
    /// </summary>
    public class AppVersionCheckerModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IAppVersionHelper, AppVersionHelper>();
            containerRegistry.RegisterSingleton<IAppVersionService, AppVersionService>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
