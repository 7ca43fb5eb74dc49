using ALNOVEX.LogoModule.Services.Implementations;
using ALNOVEX.LogoModule.Services.Interfaces;
using Prism.Ioc;
using Prism.Modularity;

namespace ALNOVEX.LogoModule
{
    /// <summary>
    /// Registers the logo image service as one instance, since it caches the logo sources; the
    /// IProductLogoService it needs is registered by the app that picks the product logo files.
    /// </summary>
    public class LogoServicesModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IImageService, ImageService>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
