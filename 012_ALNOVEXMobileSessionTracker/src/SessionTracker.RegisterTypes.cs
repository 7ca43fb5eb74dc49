/*
 * Registers the session module with Prism's container. The five pages are paired with their view
 * models for navigation. The eight services are registered as singletons, so every page and
 * service that asks for one of them gets the same instance for the life of the container.
 */
using ALNOVEX.Mobile.SessionTracker.DataAccess;
using ALNOVEX.Mobile.SessionTracker.GeoLocation;
using ALNOVEX.Mobile.SessionTracker.Helpers;
using ALNOVEX.Mobile.SessionTracker.Services;
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracker.ViewModels;
using ALNOVEX.Mobile.SessionTracker.Views;
using Prism.Ioc;

namespace ALNOVEX.Mobile.SessionTracker
{
    public partial class SessionTracker
    {
        /// <summary>
        /// The session pages under the names the settings and the code navigate to, and the
        /// session services (one instance each, so the stored session state is shared).
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // With no name given, Prism keys each page by its class name, so navigation uses
            // strings such as "SessionTimerPage".
            containerRegistry.RegisterForNavigation<SessionHomePage, SessionHomePageViewModel>();
            containerRegistry.RegisterForNavigation<SessionTimerPage, SessionTimerPageViewModel>();
            containerRegistry.RegisterForNavigation<SessionPausedPage, SessionPausedPageViewModel>();
            containerRegistry.RegisterForNavigation<SessionHistoryPage, SessionHistoryPageViewModel>();
            containerRegistry.RegisterForNavigation<TestHarnessPage, TestHarnessPageViewModel>();

            // Being singletons, SessionHelperService keeps one _endSending task for all callers,
            // and SessionNotificationsHelper receives that same helper instance.
            containerRegistry.RegisterSingleton<IActiveSessionService, ActiveSessionService>();
            containerRegistry.RegisterSingleton<IFacilityInfoService, FacilityInfoService>();
            containerRegistry.RegisterSingleton<ILastKnownLocationService, LastKnownLocationService>();
            containerRegistry.RegisterSingleton<ILocationService, LocationService>();
            containerRegistry.RegisterSingleton<IRequestHelper, RequestHelper>();
            containerRegistry.RegisterSingleton<ISessionHelperService, SessionHelperService>();
            containerRegistry.RegisterSingleton<ISessionNotificationsHelper, SessionNotificationsHelper>();
            containerRegistry.RegisterSingleton<IBeaconProcessor, BeaconProcessor>();
        }
    }
}
