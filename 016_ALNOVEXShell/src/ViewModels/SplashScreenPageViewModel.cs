using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Prism.Events;
using ALNOVEX.Mobile.Mvvm;

namespace ALNOVEX.Shell.ViewModels
{
    /// <summary>
    /// Holds no state of its own and only passes the shared services to the base class.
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

    }
}
