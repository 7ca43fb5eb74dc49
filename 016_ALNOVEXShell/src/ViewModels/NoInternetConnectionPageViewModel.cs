/*
 * Shows a page while the device is offline and polls every three seconds for the connection to
 * return. Each tick starts NavigateBack on a background task. When connectivity is found,
 * NavigateBack clears _shouldRun and publishes InternetIsBackEvent with true. It does not navigate
 * itself, so returning to the earlier page is left to whoever handles that event. The timer keeps
 * running while _shouldRun is true.
 */
using ALNOVEX.Mobile.NetworkSearch.Core.Helpers.Interfaces;
using ALNOVEX.Mobile.NetworkSearch.Core.Model;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.AnalyticsService;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Shell.Model.Events;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Prism.AppModel;
using Xamarin.Forms;

namespace ALNOVEX.Shell.ViewModels
{
    public class NoInternetConnectionPageViewModel : ViewModelBase, IInitialize
    {
        private IApplicationStore _applicationStore;

        private IAppCenterAnalyticsService _analyticsService;

        private readonly ICrossConnectivityHelper _crossConnectivityHelper;

        /// <summary>
        /// Both the timer and NavigateBack read this flag. Setting it false ends polling and blocks
        /// a second publish.
        /// </summary>
        private bool _shouldRun { get; set; }
        private bool _isLoginPage;

        public NoInternetConnectionPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IApplicationStore applicationStore,
            IAppCenterAnalyticsService analyticsService,
            ICrossConnectivityHelper crossConnectivityHelper) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _applicationStore = applicationStore;
            _analyticsService = analyticsService;
            _crossConnectivityHelper = crossConnectivityHelper;
            // Starts true so the first timer tick keeps polling.
            _shouldRun = true;
            _analyticsService.SetPageName(AnalyticEventProperties.NoInternetConnectionPage.PageName);
        }

        public void Initialize(INavigationParameters parameters)
        {
            //Start a timer to check for connection.
            Device.StartTimer(TimeSpan.FromSeconds(3), () =>
            {
                // The check runs off the timer callback, so a slow connectivity check does not
                // hold up the tick.
                Task.Run(() => { NavigateBack(); });
                // The flag is read right after the task starts, before the check may have
                // finished. The timer therefore often stops one tick, about three seconds, after
                // connectivity returns.
                return _shouldRun;
            });


            // The page name is set again before the appearing event, so the event is reported
            // under this page even if another page changed the name since construction.
            _analyticsService.SetPageName(AnalyticEventProperties.NoInternetConnectionPage.PageName);
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.PageAppearing);
        }
        

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            
            // As in Initialize, the name is set again just before sending so the disappearing
            // event is reported under this page.
            _analyticsService.SetPageName(AnalyticEventProperties.NoInternetConnectionPage.PageName);
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.PageDisappearing);
        }
        
        

        /// <summary>
        /// This is a function that navigates back to the page we were at before we lost connection.
        /// </summary>
        public async void NavigateBack()
        {
            // Checking _shouldRun here means a tick that starts after the flag is cleared
            // publishes nothing more.
            if (_crossConnectivityHelper.HasInternetConnectivity() && _shouldRun)
            {
                // The flag is cleared before publishing, so a check already under way that
                // finishes later sees it false and does not publish again.
                _shouldRun = false;
                // Subscribers decide where to go. This view model only reports that the connection
                // is back.
                _eventAggregator.GetEvent<InternetIsBackEvent>().Publish(true);
            }
        }

    }
}
