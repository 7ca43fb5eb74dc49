using System.Dynamic;
using System.Windows.Input;
using ALNOVEX.LogoModule.ViewModels;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.NetworkSearch.Components.Models.LocationSearchBox;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.FeatureFlagService;
using ALNOVEX.Mobile.SessionTracker.Models.Events;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;

namespace ALNOVEX.Shell.ViewModels
{
    /// <summary>
    /// Home page of the Silver and Fit and On Demand members: the logos, the location search box
    /// (hidden for On Demand) and the featured list. A search opens the network search page at the
    /// place found, through the side menu's NavigationEvent.
    /// </summary>
    public class DashboardPageViewModel : ViewModelBase
    {
        private readonly IApplicationStore _applicationStore;

        public ClientLogoViewModel ClientLogoViewModel { get; }
        public ProductLogoViewModel ProductLogoViewModel { get; }
        public bool ShowLocationSearchBox { get; }
        public ICommand SearchExecutedCommand { get; }

        public DashboardPageViewModel(INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IApplicationStore applicationStore,
            IFeatureFlagService featureFlagService,
            ProductLogoViewModel productLogoViewModel,
            ClientLogoViewModel clientLogoViewModel)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _applicationStore = applicationStore;
            ClientLogoViewModel = clientLogoViewModel;
            ProductLogoViewModel = productLogoViewModel;
            var benefitName = _applicationStore.Properties.ContainsKey("BENEFIT_NAME") ? _applicationStore.Properties["BENEFIT_NAME"]?.ToString() : null;
            ShowLocationSearchBox = featureFlagService.GetFeatureFlags(benefitName).ShowLocationSearchBox;
            SearchExecutedCommand = new DelegateCommand<SearchExecutedEventArgs>(OnSearchExecuted, e => e?.Location != null);
        }

        /// <summary>
        /// Stores the place as networkSearch.urlParameters (lat, lng, locationType, q), which the
        /// network search page puts in its address.
        /// </summary>
        private void OnSearchExecuted(SearchExecutedEventArgs e)
        {
            dynamic urlParameters = new ExpandoObject();
            urlParameters.lat = e.Location.Latitude;
            urlParameters.lng = e.Location.Longitude;
            urlParameters.locationType = e.LocationType;
            urlParameters.q = e.SearchText;
            _applicationStore.Properties["networkSearch.urlParameters"] = urlParameters;

            _eventAggregator.GetEvent<NavigationEvent>().Publish(new NativeEventArgs(new NavigationParameters { { "pageId", "NetworkSearchPage" } }));
        }
    }
}
