using Prism.Ioc;
using Prism.Modularity;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Xamarin.Forms;
using ALNOVEX.MobileTemplate.Helpers;
using ALNOVEX.Mobile.MobileTemplate.Resources;
using Plugin.Multilingual;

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
    }
}
