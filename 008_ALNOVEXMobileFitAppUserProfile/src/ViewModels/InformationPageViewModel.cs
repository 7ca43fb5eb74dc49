/*
 * Backs the My Information page by taking its info labels from the injected custom information
 * source, exposing them alongside logo and image properties for binding, and turning a tapped
 * label into navigation. A tap runs InfoLabelCommand, which hands the label's CommandParam to
 * NavigateTo. NavigateTo uses the _linksDisabled flag as a gate, so taps made while a navigation
 * or alert is being awaited are ignored, and OnAppearing clears that flag again. Page views, exits
 * and clicks are sent to the analytics service, and the same moments are written to the file
 * logger.
 */
using ALNOVEX.Mobile.FitApp.UserProfile.CustomView;
using ALNOVEX.Mobile.FitApp.UserProfile.CustomView.Interfaces;
using ALNOVEX.Mobile.FitApp.UserProfile.Helpers.Interfaces;
using ALNOVEX.Mobile.FitApp.UserProfile.Services.Interfaces;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.NetworkSearch.Core.Helpers.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Services.Model;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

using Prism.AppModel;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using ALNOVEX.LogoModule.Services.Interfaces;
using ALNOVEX.LogoModule.ViewModels;
using InfoLabel = ALNOVEX.Mobile.SessionTracking.Utilities.ViewModels.InfoLabel;

namespace ALNOVEX.Mobile.FitApp.UserProfile.ViewModels
{
    public class InformationPageViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private readonly ICustomMyInformation _customMyInformation;
        private readonly IFileLoggerService _fileLoggerService;
        private readonly IAnalyticsService _analyticsService;
        private readonly IApplicationStore _applicationStore;
        private readonly ICrossConnectivityHelper _crossConnectivityHelper;

        /// <summary>
        /// Gate used by NavigateTo. It is true from the start of a navigation attempt until the
        /// navigation call or the no-internet alert completes, and while it is true any further
        /// NavigateTo call returns at once.
        /// </summary>
        private bool _linksDisabled;

        private ProductLogoViewModel _productLogoVM;
        /// <summary>
        /// Both image flags start true, so the client and product images show until something sets
        /// a flag to false.
        /// </summary>
        bool _showClientImage = true;

        bool _showProductImage = true;

        private ClientLogoViewModel _clientLogoVM;

        private List<InfoLabel> _infoLabelList;
        private int _navigationLabelsSectionHeight;

        private ImageSource _clientImageSrc;
        private System.Nullable<TimeSpan> _clientImageCacheDuration;

        private string _productImageSrc;
        private System.Nullable<TimeSpan> _productImageCacheDuration;
        public bool LinksDisabled
        {
            get => _linksDisabled;
            set => SetProperty(ref _linksDisabled, value);
        }
        public ProductLogoViewModel ProductLogoViewModel
        {
            get => _productLogoVM;
            set => SetProperty(ref _productLogoVM, value);
        }
        public ClientLogoViewModel ClientLogoViewModel
        {
            get => _clientLogoVM;
            set => SetProperty(ref _clientLogoVM, value);
        }

        public List<InfoLabel> InfoLabelList
        {
            get => _infoLabelList;
            set => SetProperty(ref _infoLabelList, value);
        }
        public int NavigationLabelsSectionHeight
        {
            get => _navigationLabelsSectionHeight;
            set => SetProperty(ref _navigationLabelsSectionHeight, value);
        }
        public ImageSource ClientImageSrc
        {
            get => _clientImageSrc;
            set => SetProperty(ref _clientImageSrc, value);
        }

        public System.TimeSpan? ClientImageCacheDuration
        {
            get => _clientImageCacheDuration;
            set => SetProperty(ref _clientImageCacheDuration, value);
        }
        public bool ShowClientImage
        {
            get => _showClientImage;
            set => SetProperty(ref _showClientImage, value);
        }

        public string ProductImageSrc
        {
            get => _productImageSrc;
            set => SetProperty(ref _productImageSrc, value);
        }
        public System.TimeSpan? ProductImageCacheDuration
        {
            get => _productImageCacheDuration;
            set => SetProperty(ref _productImageCacheDuration, value);
        }
        public bool ShowProductImage
        {
            get => _showProductImage;
            set => SetProperty(ref _showProductImage, value);
        }
        public InformationPageViewModel(ICustomMyInformation customMyInformation,
            IApplicationStore applicationStore,
            INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IFileLoggerService fileLoggerService,
            IAnalyticsService analyticsService,
            ICrossConnectivityHelper crossConnectivityHelper,
            IImageService imageService,
            ProductLogoViewModel productLogoViewModel,
            ClientLogoViewModel clientLogoViewModel)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _customMyInformation = customMyInformation;
            _applicationStore = applicationStore;
            _fileLoggerService = fileLoggerService;
            _analyticsService = analyticsService;
            _crossConnectivityHelper = crossConnectivityHelper;
            ProductLogoViewModel = productLogoViewModel;
            ClientLogoViewModel = clientLogoViewModel;

            // SetInfoLabelsDataTemplate writes the backing field directly, so the list is in place
            // before any binding reads InfoLabelList, and no change notification is raised for it.
            SetInfoLabelsDataTemplate();
            InfoLabelCommand = new Command<object>(InfoLabelCommandHandler);

            _analyticsService.SetPageName(AnalyticEventProperties.MyInformationPage.PageName);
            imageService.ToUseWhiteLogo();
        }

        public ICommand InfoLabelCommand { get; }
        private async void InfoLabelCommandHandler(object selectedItem)
        {
            // A null item, or a label whose CommandParam is null or empty, does nothing. A
            // non-null item that is not an InfoLabel makes the cast throw.
            if (selectedItem is null) return;
            if (string.IsNullOrEmpty(((InfoLabel)selectedItem)?.CommandParam)) return;
    
            // CommandParam is the navigation target handed to NavigateTo unchanged.
            await NavigateTo(((InfoLabel)selectedItem).CommandParam);
        }
        public async Task NavigateTo(string page)
        {
            // The gate is checked and set before the first await, so a second tap that arrives
            // while the first navigation is still awaited returns here.
            if (_linksDisabled) return;
            else //Prevents Multiple screen pushes
                _linksDisabled = true;

            // Do not navigate if there is no internet connectivity
            if (!_crossConnectivityHelper.HasInternetConnectivity())
            {
                // The alert's title, body and button text are read from application store
                // properties under these three keys, and each must be present and non-null for the
                // call to succeed.
                await _pageDialogService.DisplayAlertAsync(_applicationStore.Properties["NO_INTERNET_ALERT_TITLE"].ToString(), _applicationStore.Properties["NO_INTERNET_ALERT_BODY"].ToString(), _applicationStore.Properties["NO_INTERNET_ALERT_ACKNOWKLEGEMENT"].ToString());
            }
            else
            {
                await _navigationService.NavigateAsync(page);
            }
            
            // The gate reopens once the alert is dismissed or the navigation call returns. The
            // click is recorded in both cases with the requested page name, even when the
            // no-internet alert was shown instead of navigating.
            _linksDisabled = false;
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Click, AnalyticEventProperties.CreateProperty("Item Selected", page));
            _fileLoggerService.Info("Tapped on " + page + " in InformationPage");
        }
        public void SetInfoLabelsDataTemplate()
        {
            _infoLabelList = _customMyInformation.InfoLabelList;
        }

        /// <summary>
        /// Clears the gate each time the page appears, for example after coming back from a page
        /// that NavigateTo pushed.
        /// </summary>
        public override void OnAppearing()
        {
                _linksDisabled = false;
        }
        
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Entering and leaving the page each send one analytics event and write one log line.
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.PageView);
            _fileLoggerService.Info("Navigated to InformationPage");
        }
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            _analyticsService.SendEvent(AnalyticEventProperties.EnumAnalyticEvent.Exit);
            _fileLoggerService.Info("Navigating away from InformationPage");
        }
    }
}
