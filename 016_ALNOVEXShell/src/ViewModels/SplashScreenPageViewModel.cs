using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Prism.Events;
using ALNOVEX.Mobile.Mvvm;

namespace ALNOVEX.Shell.ViewModels
{
    /// <summary>
    /// Holds no state of its own; once shown it moves on to the login page.
    /// </summary>
    public class SplashScreenPageViewModel : ViewModelBase
    {
        public SplashScreenPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService
            ) : base(navigationService, logger, eventAggregator, pageDialogService)
        {

        }

        /// <summary>
        /// The login page signs in again by itself when an account is stored.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            await _navigationService.NavigateAsync(Helpers.Secrets.NAVIGATION_KEY_ON_SUCCESSFUL_LOGOUT);
        }
    }
}
