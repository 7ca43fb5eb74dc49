using ALNOVEX.Mobile.FitApp.OnBoarding.Services;
using ALNOVEX.Mobile.FitApp.OnBoarding.Views;
using Prism.Ioc;

namespace ALNOVEX.Mobile.FitApp.OnBoarding
{
    public partial class OnBoarding
    {
        /// <summary>
        /// Registers the onboarding pages under the names OnBoardPages navigates to, and the SVG
        /// preloader (also used by the login page). IMyLocation comes from the platform.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<OnBoardWelcomePage>();
            containerRegistry.RegisterForNavigation<OnBoardLocationInfoPage>();
            containerRegistry.RegisterForNavigation<EnableNotificationsPage>();
            containerRegistry.RegisterForNavigation<OnBoardAppleWatchPage>();
            containerRegistry.RegisterForNavigation<OnBoardResourceLibraryPage>();
            containerRegistry.RegisterForNavigation<OnBoardFitnessInfoPage>();
            containerRegistry.RegisterForNavigation<OnBoardInstructionPage>();
            containerRegistry.RegisterForNavigation<FitRewardsDisclaimerPage>();
            containerRegistry.RegisterSingleton<Helpers.IImageService, SvgImageService>();
        }
    }
}
