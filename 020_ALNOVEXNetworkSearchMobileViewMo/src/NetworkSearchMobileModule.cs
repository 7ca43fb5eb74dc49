/*
 * Makes the network search page reachable by navigation, paired with its view model; the module
 * does nothing once initialized.
 */
using ALNOVEX.NetworkSearch.Mobile.ViewModels;
using ALNOVEX.NetworkSearch.Mobile.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace ALNOVEX.NetworkSearch.Mobile
{
    /// <summary>
    /// Registers the network search page for navigation.
    /// </summary>
    public class NetworkSearchMobileModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<NetworkSearchPage, NetworkSearchPageViewModel>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
