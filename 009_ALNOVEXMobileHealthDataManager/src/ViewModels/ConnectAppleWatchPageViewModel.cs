/*
 * Drives the Apple Health connect page, keeping a switch state and a flag for whether the connect
 * button is enabled. Initialize restores the switch from the "hkEnabled" storage key and
 * subscribes to HKDialogFinishedEvent. Connecting checks reachability, starts a session, requests
 * historical data and stores "true"; the switch turns on and the button re-enables only when that
 * event later fires. A confirmed disconnect ends the session and stores "false", the value
 * Initialize reads on the next visit.
 */
using System.Windows.Input;
using ALNOVEX.Mobile.HealthDataManager.Models.Events;
using ALNOVEX.Mobile.HealthDataManager.Services.Interfaces;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracking.Services.Model;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories;
using ALNOVEX.Mobile.SessionTracking.Utilities.Models;
using Plugin.Connectivity;
using Prism.AppModel;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.HealthDataManager.ViewModels
{
    public class ConnectAppleWatchPageViewModel : ViewModelBase, IInitialize
    {
        private readonly IAnalyticsService _analyticsService;
        private readonly IFileLoggerService _fileLoggerService;
        private readonly IPropertyStorageRepository _propertyStorageRepository;
        private readonly IVLDUserProvisioningService _vldUserProvisioningService;

        private readonly IVLDSessionManagerService _vldSessionManagerService;
        /// <summary>
        /// Source of the no-internet alert's title, body and button text; a missing key throws.
        /// </summary>
        private readonly IApplicationStore _applicationStore;

        /// <summary>
        /// Turned on only by the stored flag or by HKDialogFinishedEvent, and turned off only by a
        /// confirmed disconnect.
        /// </summary>
        private bool _healthKitEnabled;

        public bool HealthKitEnabled
        {
            get => _healthKitEnabled;
            set => SetProperty(ref _healthKitEnabled, value);
        }

        private bool _isConnectButtonEnabled;

        public bool IsConnectButtonEnabled
        {
            get => _isConnectButtonEnabled;
            set => SetProperty(ref _isConnectButtonEnabled, value);
        }

        public ConnectAppleWatchPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IFileLoggerService fileLoggerService,
            IAnalyticsService analyticsService,
            IPropertyStorageRepository propertyStorageRepository,
            IVLDUserProvisioningService vldUserProvisioningService,
            IVLDSessionManagerService vldSessionManagerService,
            IApplicationStore applicationStore) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _analyticsService = analyticsService;
            _fileLoggerService = fileLoggerService;
            _propertyStorageRepository = propertyStorageRepository;
            _vldUserProvisioningService = vldUserProvisioningService;
            _vldSessionManagerService = vldSessionManagerService;
            _applicationStore = applicationStore;

            EnableHealthKitCommand = new Command(EnableHealthKitCommandHandler);
            DisableHealthKitCommand = new Command(DisableHealthKitCommandHandler);
        }

        public ICommand EnableHealthKitCommand { get; }

        public async void EnableHealthKitCommandHandler()
        {
            // Disabled at the start. Each failure path below turns it back on, while the success
            // path leaves it off until HKDialogFinishedEvent fires.
            IsConnectButtonEnabled = false;
            if (!await CrossConnectivity.Current.IsRemoteReachable("www.google.com", 80, 5000))
            {
                await _pageDialogService.DisplayAlertAsync(_applicationStore.Properties["NO_INTERNET_ALERT_TITLE"].ToString(), 
                                                                    _applicationStore.Properties["NO_INTERNET_ALERT_BODY"].ToString(), 
                                                                    _applicationStore.Properties["NO_INTERNET_ALERT_ACKNOWKLEGEMENT"].ToString());
                IsConnectButtonEnabled = true;
                return;
            }


            // A false result, which the Android implementation always returns, shows the error
            // alert and leaves the stored flag unchanged.
            if (!await _vldSessionManagerService.StartVLDSession())
            {
                // If no access to Healthkit, Restore flag to default value
                await _pageDialogService.DisplayAlertAsync("Error", "We are unable to access Apple Health at this time. Please try again later.", "OK");
                IsConnectButtonEnabled = true;
                return;
            }
            _vldSessionManagerService.GetHistoricalHealthData();

            // Stored only after the session starts, so Initialize restores the switch on the next
            // visit even if the dialog event never arrives.
            _propertyStorageRepository.SaveOrReplace(new PropertyStorage() { Key = "hkEnabled", Value = "true" });
        }

        public ICommand DisableHealthKitCommand { get; }

        public async void DisableHealthKitCommandHandler()
        {
            // The returned string is the text of the tapped button, so only the exact
            // destructive-button text below counts as confirmation; cancelling changes nothing.
            var action = await _pageDialogService.DisplayActionSheetAsync("Are you sure you want to disconnect Apple Health + Apple Watch from ALNOVEXConnect? Your data will no longer be synced.",
                                "No, keep it connected",
                                "Yes, disconnect device");
            if ("Yes, disconnect device".Equals(action))
            {
                // Re-enables the connect button and clears the switch before ending the session
                // and storing "false".
                IsConnectButtonEnabled = true;
                HealthKitEnabled = false;
                _vldSessionManagerService.EndVLDSession();
                _propertyStorageRepository.SaveOrReplace(new PropertyStorage() { Key = "hkEnabled", Value = "false" });
            }
        }

        /// <summary>
        /// Changes only view state; storage is written by the connect and disconnect handlers, not
        /// here.
        /// </summary>
        void HandleHKDialogFinishedEvent()
        {
            _fileLoggerService.Info("Health data permission request flow finished");
            HealthKitEnabled = true;
            IsConnectButtonEnabled = true;
        }

        /// <summary>
        /// An absent or non-"true" value leaves the switch at its default of off; the button is
        /// enabled either way.
        /// </summary>
        void IInitialize.Initialize(INavigationParameters parameters)
        {
            var healthKitData = _propertyStorageRepository.Get("hkEnabled");

            // Verify if healthKit is saved as enabled

            if (!string.IsNullOrEmpty(healthKitData.Value) && healthKitData.Value.Equals("true"))
            {
                // If HK was previously enabled, Sets the switch ON
                HealthKitEnabled = true;
            }

            IsConnectButtonEnabled = true;


            _fileLoggerService.Info("Navigated to ConnectAppleWatchPage");

            // Each call adds a subscription, so the handler runs on any later publish of the event
            // from anywhere in the app.
            _eventAggregator.GetEvent<HKDialogFinishedEvent>().Subscribe(HandleHKDialogFinishedEvent);
        }
    }
}
