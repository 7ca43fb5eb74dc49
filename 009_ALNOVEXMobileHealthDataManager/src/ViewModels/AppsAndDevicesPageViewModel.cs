/*
 * Backs the apps and devices page by splitting the supported-device catalogue into connected and
 * available lists. Each time the page appears, SortAppsAndDevices reads each entry's DatabaseEntry
 * from property storage, where "true" means connected. It then sets the two lists, their
 * visibility flags and their section sizes. Tapping an entry runs DeviceSelectedCommand, which
 * logs the choice and navigates to the entry's CommandParameter. Arriving at and leaving the page
 * only send analytics events and write log lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using ALNOVEX.Mobile.HealthDataManager.DataSources.Interfaces;
using ALNOVEX.Mobile.HealthDataManager.Models;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracking.Services.Model;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories;
using ALNOVEX.Mobile.SessionTracking.Utilities.Models;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.HealthDataManager.ViewModels
{
    public class AppsAndDevicesPageViewModel : ViewModelBase, IInitialize
    {
        private readonly IAnalyticsService _analyticsService;
        private readonly IFileLoggerService _fileLoggerService;
        private readonly IPropertyStorageRepository _propertyStorageRepository;
        /// <summary>
        /// Supplies the catalogue of SupportedDevice entries that SortAppsAndDevices walks.
        /// </summary>
        private readonly ICustomAppsAndDevices _customAppsAndDevices;

        public event PropertyChangedEventHandler PropertyChangedEvent;

        private SupportedDevice _device;

        public SupportedDevice Device
        {
            get => _device;
            set => SetProperty(ref _device, value);
        }

        private string _categoryText;

        public string CategoryText
        {
            get => _categoryText;
            set => SetProperty(ref _categoryText, value);
        }

        private List<SupportedDevice> _availableDevices;

        public List<SupportedDevice> AvailableDevices
        {
            get => _availableDevices;
            set => SetProperty(ref _availableDevices, value);
        }

        private List<SupportedDevice> _connectedDevices;

        public List<SupportedDevice> ConnectedDevices
        {
            get => _connectedDevices;
            set => SetProperty(ref _connectedDevices, value);
        }

        /// <summary>
        /// Set to 100 per connected entry, so three connected devices give 300.
        /// </summary>
        private int _connectedDevicesSection;

        public int ConnectedDevicesSection
        {
            get => _connectedDevicesSection;
            set => SetProperty(ref _connectedDevicesSection, value);
        }

        private int _availableDevicesSection;

        public int AvailableDevicesSection
        {
            get => _availableDevicesSection;
            set => SetProperty(ref _availableDevicesSection, value);
        }

        /// <summary>
        /// True only when at least one entry sorted as connected; it is recomputed on every
        /// appearance.
        /// </summary>
        private bool _connectedAppsVisible;

        public bool ConnectedAppsVisible
        {
            get => _connectedAppsVisible;
            set => SetProperty(ref _connectedAppsVisible, value);
        }

        private bool _availableAppsVisible;

        public bool AvailableAppsVisible
        {
            get => _availableAppsVisible;
            set => SetProperty(ref _availableAppsVisible, value);
        }

        public AppsAndDevicesPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator, 
            IPageDialogService pageDialogService,
            IFileLoggerService fileLoggerService,
            IAnalyticsService analyticsService,
            IPropertyStorageRepository propertyStorageRepository,
            ICustomAppsAndDevices customAppsAndDevices) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _analyticsService = analyticsService;
            _fileLoggerService = fileLoggerService;
            _propertyStorageRepository = propertyStorageRepository;
            _customAppsAndDevices = customAppsAndDevices;

            // Built once here; the handler receives whatever object the view passes as the command
            // parameter.
            DeviceSelectedCommand = new Command<object>(DeviceSelectedCommandHandler);

            _analyticsService.SetPageName(AnalyticEventProperties.AppsAndDevicesPage.PageName);
        }

        /// <summary>
        /// Sends the SelectContent analytics event whenever the page is left, whatever the
        /// destination.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.SelectContent);
            _fileLoggerService.Info("Navigating away from AppsAndDevicesPage");
        }

        /// <summary>
        /// Re-sorting on every appearance picks up statuses that other pages stored while this one
        /// was hidden.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();
            SortAppsAndDevices();
        }

        // Selected device command
        public ICommand DeviceSelectedCommand { get; }

        /// <summary>
        /// Items that are not a SupportedDevice, or that have no CommandParameter, are ignored.
        /// Otherwise the selection is logged and CommandParameter is used as the navigation path.
        /// </summary>
        public async void DeviceSelectedCommandHandler(object selectedItem)
        {
            if (!(selectedItem is SupportedDevice device) || string.IsNullOrEmpty(device.CommandParameter))
            {
                return;
            }

            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.SelectItem, AnalyticEventProperties.CreateProperty("Item Selected", device.DeviceName));
            _fileLoggerService.Info("Tapped on {0} in Apps and Devices", device.DeviceName);
            await _navigationService.NavigateAsync(device.CommandParameter);
        }

        /// <summary>
        /// Walks the catalogue in order, so each list keeps catalogue order. Status matching is
        /// exact and case-sensitive: empty or "false" means available, "true" means connected, and
        /// any other value, such as "True", puts the entry in neither list.
        /// </summary>
        private void SortAppsAndDevices()
        {
            // Fresh lists on each pass, so an entry never appears twice after repeated
            // appearances.
            AvailableDevices = new List<SupportedDevice>();
            ConnectedDevices = new List<SupportedDevice>();

            // Get storage for all possible suscriptions
            foreach (var device in _customAppsAndDevices.SupportedDevices)
            {
                // Reads the stored record keyed by the entry's DatabaseEntry; its Value holds the
                // connection status string.
                var  dbDevice = _propertyStorageRepository.Get(device.DatabaseEntry);
                string deviceStatus = dbDevice.Value;
                if (string.IsNullOrEmpty(deviceStatus) || deviceStatus.Equals("false"))
                {
                    AvailableDevices.Add(device);
                }
                else if (deviceStatus.Equals("true"))
                {
                    ConnectedDevices.Add(device);
                }

            }
            AvailableAppsVisible = AvailableDevices.Count > 0;
            ConnectedAppsVisible = ConnectedDevices.Count > 0;
            // 100 per entry, so two available entries give 200.
            AvailableDevicesSection = AvailableDevices.Count * 100;
            ConnectedDevicesSection = ConnectedDevices.Count * 100;
        }

        /// <summary>
        /// Runs on navigation to the page. It only records the ViewItem event and a log line,
        /// leaving sorting to OnAppearing.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.ViewItem);
            _fileLoggerService.Info("Navigated to AppsAndDevicesPage");
        }
    }
}
