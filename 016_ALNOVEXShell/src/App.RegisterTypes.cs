/*
 * Fills the Prism container for the shell. It registers the app's logger, its pages paired with
 * their view models under the names navigation resolves, and single shared instances of its
 * member, rewards, search, session, privacy text, logo and terms services. Each singleton means
 * every class that resolves that interface gets the same object for the life of the app.
 */
using ALNOVEX.LogoModule.Services.Interfaces;
using ALNOVEX.Mobile.CustomerService.Models.Configuration;
using ALNOVEX.Mobile.CustomerService.Services;
using ALNOVEX.Mobile.SessionTracking.Services.Helpers;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using ALNOVEX.Shell.Configuration;
using ALNOVEX.Shell.Helpers;
using ALNOVEX.Shell.Services;
using ALNOVEX.Shell.ViewModels;
using ALNOVEX.Shell.Views;
using Prism.Ioc;
using Prism.Logging;

namespace ALNOVEX.Shell
{
    public partial class App
    {
        /// <summary>
        /// The shell's pages under the names navigation uses, and the services the parts leave to
        /// the app. Runs before the modules, so a module registering the same type wins.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The logger is created once here, and that one instance is handed to every class that
            // asks for ILoggerFacade.
            containerRegistry.RegisterInstance<ILoggerFacade>(CreateLogger());

            // This page is registered without a view model, unlike the pages after it.
            containerRegistry.RegisterForNavigation<CustomNavigationPage>();
            containerRegistry.RegisterForNavigation<SplashPage, SplashScreenPageViewModel>();
            containerRegistry.RegisterForNavigation<FitnessLoginPage, FitnessLoginPageViewModel>();
            containerRegistry.RegisterForNavigation<FitnessMasterDetailPage, FitnessMasterDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<DashboardPage, DashboardPageViewModel>();
            containerRegistry.RegisterForNavigation<ForgotCredentialsPage, ForgotCredentialsPageViewModel>();
            containerRegistry.RegisterForNavigation<NewsletterPage, NewsletterPageViewModel>();
            containerRegistry.RegisterForNavigation<NoInternetConnectionPage, NoInternetConnectionPageViewModel>();
            containerRegistry.RegisterForNavigation<ProgramSelectPage, ProgramSelectPageViewModel>();

            // A singleton is built on first resolve and reused afterwards, so any state these
            // services keep is shared app-wide.
            containerRegistry.RegisterSingleton<IFitnessAppMemberRequest, FitnessAppMemberRequest>();
            containerRegistry.RegisterSingleton<IRewardsRequest, RewardsRequest>();
            containerRegistry.RegisterSingleton<INetworkSearchHelper, NetworkSearchHelper>();
            // Requests for ISessionManagerService get the app's own CustomSessionManagerService.
            containerRegistry.RegisterSingleton<ISessionManagerService, CustomSessionManagerService>();
            containerRegistry.RegisterSingleton<IHtmlService, PrivacyHtmlServiceImplementation>();
            containerRegistry.RegisterSingleton<IProductLogoService, ProductLogoService>();
            containerRegistry.RegisterSingleton<ITermAndConditionAppResource, TermAndConditionResources>();
        }
    }
}
