using Prism.Ioc;
using Prism.Modularity;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Xamarin.Forms;
using ALNOVEX.MobileTemplate.Helpers;
using ALNOVEX.Mobile.MobileTemplate.Resources;
using Plugin.Multilingual;
using ALNOVEX.Mobile.Common.Services.Services.Implementations;
using ALNOVEX.MobileTemplate.ViewModels;
using ALNOVEX.MobileTemplate.Views;

namespace ALNOVEX.MobileTemplate
{
    /// <summary>
    /// Prism module that copies container services into the DelegateContainer statics once the
    /// module is initialized.
    /// </summary>
    public class MobileTemplateModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Resource lookups follow the device culture from here on.
            AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            // DelegateContainer statics are unset until this runs.
            DelegateContainer.EventAggregator = containerProvider.Resolve<Prism.Events.IEventAggregator>();
            DelegateContainer.NavigationService = containerProvider.Resolve<Prism.Navigation.INavigationService>();
            DelegateContainer.AccountContext = containerProvider.Resolve<IAccountContext>();
        }

        /// <summary>
        /// Registers this assembly's pages and the services other parts inject from here.
        /// IConnectivityService (needs the shell's check URL), IMainNavTemplateControl (built from
        /// the shell's items) and the platform services are registered by the shell and platform.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<RefreshPage, RefreshPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.SlideMenu, SlideMenuViewModel>();
            containerRegistry.RegisterInstance<ILogger>(Logger.CreateLogger());
            containerRegistry.RegisterSingleton<IEmbeddedResourceService, EmbeddedResourceService>();
            containerRegistry.RegisterSingleton<IUserActionRequirementService, UserActionRequirementService>();
            containerRegistry.RegisterSingleton<IUserActionRequirement, UserActionRequirement>();
        }
    }
}
