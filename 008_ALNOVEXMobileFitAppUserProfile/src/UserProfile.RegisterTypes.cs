/*
 * Adds the user-profile part to the Prism container: five pages for navigation, two view helpers
 * built anew on each resolve, and three services kept as single shared instances.
 */
using ALNOVEX.Mobile.FitApp.UserProfile.CustomView;
using ALNOVEX.Mobile.FitApp.UserProfile.CustomView.Implementations;
using ALNOVEX.Mobile.FitApp.UserProfile.CustomView.Interfaces;
using ALNOVEX.Mobile.FitApp.UserProfile.Helpers.Implementations;
using ALNOVEX.Mobile.FitApp.UserProfile.Helpers.Interfaces;
using ALNOVEX.Mobile.FitApp.UserProfile.Services;
using ALNOVEX.Mobile.FitApp.UserProfile.Services.Interfaces;
using ALNOVEX.Mobile.FitApp.UserProfile.Views;
using Prism.Ioc;

namespace ALNOVEX.Mobile.FitApp.UserProfile
{
    public partial class UserProfile
    {
        /// <summary>
        /// Registers the account pages under the names the menus navigate to, and their services.
        /// The messaging and device helpers are the copies the shell and 010 use too.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // RegisterForNavigation without a name uses the page's type name as its navigation
            // key, so renaming a page class changes the name the menus must use.
            containerRegistry.RegisterForNavigation<MyAccountPage>();
            containerRegistry.RegisterForNavigation<InformationPage>();
            containerRegistry.RegisterForNavigation<MyAccountContactUsPage>();
            containerRegistry.RegisterForNavigation<LanguageAssistancePage>();
            containerRegistry.RegisterForNavigation<NotificationsPage>();
            // Register gives a new instance on every resolve, so these two helpers share no state
            // between pages.
            containerRegistry.Register<ICustomMyAccount, CustomMyAccount>();
            containerRegistry.Register<ICustomMyInformation, CustomMyInformation>();
            // RegisterSingleton keeps one instance for the container's lifetime, so any state
            // these services hold is shared by every page that resolves them.
            containerRegistry.RegisterSingleton<IContactUsDataService, ContactUsDataService>();
            containerRegistry.RegisterSingleton<IMessagingHelper, MessagingHelper>();
            containerRegistry.RegisterSingleton<IXamarinFormsDevice, XamarinFormsDevice>();
        }
    }
}
