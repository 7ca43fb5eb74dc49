/*
 * Builds the URL that a bound web view loads to show a PDF. When the page is navigated to, it
 * reads a base URL from the application store, escapes the "pdfName" navigation parameter and
 * appends it. When "ForceRefresh" is true, it also adds a tick query string. SourceUrl holds the
 * result. Of the commands, one goes back, and one navigates to "RefreshPage" on the UI thread when
 * the reported error code is negative.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Prism.Mvvm;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Xam.Plugin.WebView.Abstractions.Delegates;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using System.Web;
using Xamarin.Forms;

namespace ALNOVEX.DORREZO.ResourceLibrary.ViewModels
{
    public class PdfPageViewModel: BindableBase, INavigationAware
    {
        private readonly IAccountContext _accountContext;
        private readonly IApplicationStore _applicationStore;
        private readonly INavigationService _navigationService;

        private ICommand _navigationErrorCommand;
        private string _sourceUrl;
        private string _scriptSource;
        private string _pdfSourceUrl;        


        public string SourceUrl
        {
            get => _sourceUrl;
            set => SetProperty(ref _sourceUrl, value);
        }

        public PdfPageViewModel(INavigationService navigationService,
                                       ILoggerFacade logger,
                                       IEventAggregator eventAggregator,
                                       IPageDialogService pageDialogService,
                                       IAccountContext accountContext,
                                       IApplicationStore applicationStore) 
        {
            _accountContext = accountContext;
            _applicationStore = applicationStore;
            _navigationService = navigationService;           
            NavigationStartedCommand = new DelegateCommand<DecisionHandlerDelegate>(NavigationStartedHandler);
        }
       
        public string ScriptSource
        {
            get => _scriptSource;
            set
            {
                _scriptSource = value;
                RaisePropertyChanged("ScriptSource");
            }
        }

        private string PdfSourceUrl
        {
            // Reads "RL_PDF_SOURCE_URL" from the store's Properties on every get, so the key has
            // to be present before OnNavigatedTo runs.
            get => _applicationStore.Properties["RL_PDF_SOURCE_URL"].ToString();
            set
            {
                _pdfSourceUrl = value;
                RaisePropertyChanged("PdfSourceUrl");
            }
        }

        public ICommand NavigationStartedCommand { get; }
        public ICommand CloseClickedCommand => new DelegateCommand(CloseClicked);
        /// <summary>
        /// Created on first access and cached in _navigationErrorCommand. Only a non-null negative
        /// code leads to navigation; null, zero and positive codes do nothing.
        /// </summary>
        public ICommand NavigationErrorCommand => 
            _navigationErrorCommand ?? (_navigationErrorCommand = new DelegateCommand<int?>(async (x) =>
            {
                if (x.HasValue)
                {
                    if (x < 0)
                    {
                        // The navigation call is marshalled onto the main thread.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await _navigationService.NavigateAsync("RefreshPage");
                        });
                    }
                }

            }));

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            string pdfName = string.Empty;
            if (parameters.Any())
            {
                if (parameters.ContainsKey("pdfName"))
                {
                    // EscapeUriString leaves '#' as it is, so the next step replaces it with
                    // "%23". Without that, the web view would read the rest of the name as a
                    // fragment. For example, "a b#1.pdf" becomes "a%20b#1.pdf" and then
                    // "a%20b%231.pdf".
                    pdfName = Uri.EscapeUriString(parameters["pdfName"].ToString());
                    if(pdfName.Contains("#"))
                    {
                        pdfName = pdfName.Replace("#", HttpUtility.UrlEncode("#"));
                    }                    
                    // The base URL and the name are joined with no separator added. SourceUrl
                    // changes only when "pdfName" was passed.
                    SourceUrl = PdfSourceUrl + pdfName;                    
                }
                // The cast requires the parameter to be a bool. The tick is appended to whatever
                // SourceUrl already holds, even when no "pdfName" came in. For example,
                // ".../x.pdf" becomes ".../x.pdf?tick=" followed by DateTime.Now.Ticks, so each
                // refresh binds a URL different from the last one.
                if (parameters.ContainsKey("ForceRefresh") && (bool)parameters["ForceRefresh"])
                {
                    string newUrl = string.Format("{0}?tick={1}", SourceUrl, DateTime.Now.Ticks);
                    SourceUrl = newUrl;
                }
            }
        }

        private void NavigationStartedHandler(DecisionHandlerDelegate eventArgs)
        {
        }

        private void CloseClicked()
        {
            // Starts the back navigation without awaiting it.
            _navigationService.GoBackAsync();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        
    }
}
