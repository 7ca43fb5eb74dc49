/*
 * Prepares a web view that loads the network search site. The constructor reads the search and URL
 * parameters from the application store and uses them to build the page address and a startup
 * script. A navigation command keeps the web view on allowed hosts. Any other address is cancelled
 * in the web view and handed to the device to open externally.
 */
using System;
using System.Web;
using System.Windows.Input;
using Newtonsoft.Json;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Xam.Plugin.WebView.Abstractions.Delegates;
using ALNOVEX.Mobile.Mvvm;
using Xamarin.Forms;
using ALNOVEX.NetworkSearch.Mobile.Resources;
namespace ALNOVEX.NetworkSearch.Mobile.ViewModels
{
    /// <summary>
    /// Page view model for the NetworkSearch page. Defines properties and commands necessary
    /// to support the view.
    /// </summary>
    public class NetworkSearchPageViewModel : ViewModelBase
    {
        readonly IApplicationStore _applicationStore;
        ICommand _navigationStartedCommand;
        #region Public Properties
        public string SourceUrl { get; set; }
        public string ScriptSource { get; set; }
        /// <summary>
        /// Created on first access and then reused. For each navigation, a URL whose host fails
        /// IsSiteHost is cancelled and passed to Device.OpenUri instead.
        /// </summary>
        public ICommand NavigationStartedCommand => _navigationStartedCommand ??
                    (_navigationStartedCommand = new DelegateCommand<DecisionHandlerDelegate>(e =>
                   {
                       System.Diagnostics.Debug.WriteLine($"Navigating to: {e.Uri} using {Device.RuntimePlatform}");
                       var allowUrl = IsSiteHost(e.Uri);
                       if (!allowUrl)
                       {
                           e.Cancel = true;
                           Device.OpenUri(new Uri(e.Uri));
                       }
                   }));
        #endregion
        private static bool IsSiteHost(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || String.IsNullOrEmpty(uri.Host))
                return false;
            // Matches whole host labels, so search.provider-portal.example passes while
            // myprovider-portal.com does not, because its label is myprovider-portal.
            var labels = uri.Host.ToLowerInvariant().Split('.');
            return Array.IndexOf(labels, "provider-portal") >= 0 || Array.IndexOf(labels, "googleapis") >= 0 || Array.IndexOf(labels, "gstatic") >= 0;
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public NetworkSearchPageViewModel(INavigationService navigationService, ILoggerFacade logger, IEventAggregator eventAggregator, IPageDialogService pageDialogService, IApplicationStore applicationStore)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _applicationStore = applicationStore;
            Title = AppResources.NetworkSearchPageTitle;
            // Runs during construction, so a null search parameter entry makes creating the view
            // model throw.
            Initialize();
        }

        private void Initialize()
        {
            var envPrefix = "";
            dynamic searchParameters = _applicationStore.Properties["networkSearch.searchParameters"];
            if (searchParameters == null)
            {
                throw new Exception("SearchParameters Property is missing");
            }
            // A prefix of x becomes "x.", which gives the host x.search.provider-portal.example;
            // without a prefix the host starts at search.
            if (!String.IsNullOrWhiteSpace(searchParameters.envPrefix))
                envPrefix = String.Format("{0}.", searchParameters.envPrefix);

            SourceUrl = String.Format("https://{0}search.provider-portal.example/V1/NetworkSearch?{1}", envPrefix, UrlParam);

            // Passes the whole search parameter object to the page's onStart function as a JSON
            // literal.
            ScriptSource = String.Format("onStart({0});", JsonConvert.SerializeObject(searchParameters));
        }

        string UrlParam
        {
            get
            {
                dynamic urlParam = _applicationStore.Properties["networkSearch.urlParameters"];
                if (urlParam != null)
                {
                    // Only q is URL-encoded; the other values are inserted as formatted. Without
                    // URL parameters, the source URL ends in a bare question mark.
                    return String.Format("lat={0}&lng={1}&locationType={2}&q={3}", urlParam.lat, urlParam.lng, urlParam.locationType, HttpUtility.UrlEncode(urlParam.q));
                }           
                return string.Empty;
            }
        }
    }
}
