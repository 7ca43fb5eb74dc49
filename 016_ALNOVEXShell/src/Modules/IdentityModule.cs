using ALNOVEX.Mobile.Common.Services.Services.Implementations;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileIdentity;
using ALNOVEX.MobileIdentity.Models.Configuration;
using ALNOVEX.Shell.Helpers;
using Prism.Ioc;

namespace ALNOVEX.Shell.Modules
{
    /// <summary>
    /// The identity part as this app uses it: its navigation keys are the app's (the login page
    /// replaces them before each sign-in), and its connectivity check uses the app's check address.
    /// </summary>
    public class IdentityModule : BaseMobileIdentityModule
    {
        public override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            base.RegisterTypes(containerRegistry);
            // The base registers the type, which takes the address and timeout in its constructor.
            containerRegistry.RegisterInstance<IConnectivityService>(new ConnectivityService(Secrets.APP_CONNECTIVITY_CHECK_URL, Secrets.APP_CONNECTIVITY_CHECK_TIMEOUT));
        }

        /// <summary>
        /// Modules register before App.RegisterAppSettings runs, so the keys come from the same
        /// values in Secrets.
        /// </summary>
        protected override IIdentityModuleConfig GetIdentityModuleConfig()
        {
            return new IdentityModuleConfig
            {
                IdentityModuleNavigationKeyBag = new IdentityModuleNavigationKeyBag
                {
                    NavigationKey_WhenSuccesfulLogin = Secrets.NAVIGATION_KEY_ON_SUCCESSFUL_LOGIN,
                    NavigationKey_WhenSuccesfulLogout = Secrets.NAVIGATION_KEY_ON_SUCCESSFUL_LOGOUT,
                    NavigationKey_ContactUsPage = Secrets.CONTACT_US_PAGE
                }
            };
        }

        /// <summary>
        /// The shell's own pages are registered by App.RegisterTypes.
        /// </summary>
        protected override void RegisterForNavigation(IContainerRegistry containerRegistry)
        {
        }
    }
}
