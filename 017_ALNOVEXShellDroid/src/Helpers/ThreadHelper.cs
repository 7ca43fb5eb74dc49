/*
 * Runs Prism navigation on the Android main thread by posting it to the application's
 * synchronization context, so callers on background threads can navigate; NavigateOnUIThread
 * returns before the navigation runs.
 */
using ALNOVEX.Mobile.SessionTracker.Services.Interfaces;
using Prism.Navigation;
using static Android.OS.SystemClock;

namespace ALNOVEX.Shell.Droid.Helpers
{
    public class ThreadHelper : IThreadHelper
    {
        private INavigationService _navigationService;

        public ThreadHelper(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public void NavigateOnUIThread(string page, NavigationParameters parameters)
        {
            Android.App.Application.SynchronizationContext.Post(_ => {
                _navigationService.NavigateAsync(page, parameters, true, true);
            }, null);
        }
    }
}
