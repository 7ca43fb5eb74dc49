/*
 * Renders the privacy statement. An HTML template from the app resources is filled with optional
 * head and body markup from an IHtmlService and with statement text fetched from a configured URL,
 * and the result becomes the web view source. Behaviour is driven by keys in the shared
 * application store. The header and loader colour are read once in the constructor, while the
 * other keys are read again on each load or link tap. Terms links are handled in-app, either by
 * returning to a TermsPage below this page or by opening a new one, while mail and web links open
 * externally.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using ALNOVEX.Mobile.CustomerService.Resources;
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ALNOVEX.Mobile.CustomerService.Services;
using ALNOVEX.Mobile.CustomerService.Models;
using Xam.Plugin.WebView.Abstractions.Delegates;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Prism.AppModel;
using ALNOVEX.MobileTemplate.CustomPages;
using Task = System.Threading.Tasks.Task;

namespace ALNOVEX.Mobile.CustomerService.ViewModels
{
    public class PrivacyStatementPageViewModel : BaseTemplateViewModel, INavigationAware, INavigatedAware, IReloadBindingContext, IInitialize
    {
        #region properties
        private string _source;
        public string Source
        {
            get => _source;
            set
            {
                if (string.Equals(_source, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _source, value);
            }
        }
        private string _title;
        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _title, value);
            }
        }

        private bool _hideHeader;
        public bool HideHeader
        {
            get => _hideHeader;
            set
            {
                if (_hideHeader == value)
                {
                    return;
                }

                SetProperty(ref _hideHeader, value);
            }
        }

        private bool _isNavigating;
        public bool IsNavigating
        {
            get => _isNavigating;
            set
            {
                if (_isNavigating == value)
                {
                    return;
                }

                _isNavigating = value;
                RaisePropertyChanged(nameof(IsNavigating));
            }
        }
        private string _loaderBackgroundColor;

        public string LoaderBackgroundColor
        {
            get => _loaderBackgroundColor;
            set
            {
                if (string.Equals(_loaderBackgroundColor, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref _loaderBackgroundColor, value);
            }
        }

        #endregion

        #region commands

        public ICommand OnNavigatingCommand { get; }
        public ICommand BackCommand { get; }
        #endregion

        private readonly INavigationService _navigationService;
        private readonly IApplicationStore _applicationStore;
        private readonly IAPIRequestService _apiRequestService;
        private readonly IHtmlService _HtmlService;
        /// <summary>
        /// Recomputed on each read, so it reflects the navigation stack at the moment a link is
        /// tapped.
        /// </summary>
        private string StackPath => _navigationService.GetNavigationUriPath();

        public PrivacyStatementPageViewModel(
            INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IApplicationStore applicationStore, IAPIRequestService apiRequestSvc,
            IHtmlService htmlService = null) : base(eventAggregator, navigationService)
        {
            _navigationService = navigationService;
            Title = AppResources.PrivacyStatementPageTitle;
            _applicationStore = applicationStore;
            OnNavigatingCommand = new DelegateCommand<DecisionHandlerDelegate>(OnNavigatingHandler);
            BackCommand = new DelegateCommand(BackHandler);
            _apiRequestService = apiRequestSvc;
            _HtmlService = htmlService;
            // HideHeader is true only when the key exists and holds true, and a missing key means
            // false.
            HideHeader = _applicationStore.Properties.ContainsKey("PRIVACYSTATEMENT_HIDE_NAV_BAR") && (bool)_applicationStore.Properties["PRIVACYSTATEMENT_HIDE_NAV_BAR"];
            // Falls back to white (#FFFFFF) when no loader colour is configured.
            LoaderBackgroundColor = _applicationStore.Properties.ContainsKey("WEB_LOADER_BACKGROUND_COLOR") ? _applicationStore.Properties["WEB_LOADER_BACKGROUND_COLOR"].ToString() : "#FFFFFF";

        }

        private async void OnNavigatingHandler(DecisionHandlerDelegate e)
        {
            // Read on every tap, so a change in the store takes effect without recreating the view
            // model.
            bool usePlaceHolder = _applicationStore.Properties.ContainsKey("PRIVACYSTATEMENT_USE_PLACEHOLDER") && (bool)_applicationStore.Properties["PRIVACYSTATEMENT_USE_PLACEHOLDER"];

            if (e.Uri.Contains("/identity/terms"))
            {
                e.Cancel = true;
                // With the placeholder flag set, every terms link opens the placeholder page
                // instead of the terms page.
                if (usePlaceHolder)
                {
                    await _navigationService.NavigateAsync(nameof(Views.PrivacyStatementPlaceHolderPage));
                    return;
                }
                // For a stack path such as "/MainPage/TermsPage/PrivacyStatementPage", the split
                // gives four segments and the second-to-last is TermsPage, so the user goes back.
                // A shorter path, or any other previous page, leads to a new TermsPage with
                // ShowBackButton set.
                var splittedPath = StackPath.Split('/');
                if (splittedPath.Length > 2 && splittedPath[splittedPath.Length - 2].Equals("TermsPage"))
                {
                    //coming backward to Terms page. So, go back
                    await _navigationService.GoBackAsync();
                }
                else
                {
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("ShowBackButton", true);
                    //coming from anywhere else. So, navigate
                    await _navigationService.NavigateAsync(nameof(Views.TermsPage), parameters);
                }

            }
            else if (e.Uri.StartsWith("mailto") || e.Uri.StartsWith("http", StringComparison.Ordinal))
            {
                // The http check is ordinal and case-sensitive and also matches https. Other URIs,
                // including tel: links, load inside the web view.
                e.Cancel = true;
                Device.OpenUri(new Uri(e.Uri));
            }
        }
        private async void BackHandler()
        {
            await _navigationService.GoBackAsync();
        }
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {

            // The default marker is PrivacyHTMLContent. When HTML_CONTENT_REPLACE_KEY is set, its
            // value becomes the marker that both the body injection and the fetched text replace
            // below.
            string htmlEmbeddedResource = AppResources.PrivacyStatementHTMLSource;
            string htmlContentReplaceKey = "PrivacyHTMLContent";
            //replace browser content place holder word from default 'PrivacyHTMLContent' to custom key
            if (_applicationStore.Properties.ContainsKey("HTML_CONTENT_REPLACE_KEY"))
            {
                htmlEmbeddedResource = htmlEmbeddedResource.Replace("PrivacyHTMLContent", _applicationStore.Properties["HTML_CONTENT_REPLACE_KEY"].ToString());
                htmlContentReplaceKey = _applicationStore.Properties["HTML_CONTENT_REPLACE_KEY"].ToString();

            }

            if (_HtmlService != null)
            {
                // Every public method declared on IHtmlService is invoked by reflection with no
                // arguments and its result is cast to string. A name containing
                // ReplaceHtmlInsideHeadTags fills the head marker, and one containing
                // ReplaceHtmlInsideBodyTags replaces the content marker. Other methods are called,
                // but their result is dropped.
                foreach (MethodInfo info in typeof(IHtmlService).GetMethods())
                {
                    try
                    {
                        //invoke IHtmlService method 
                        var injectedContent = (string)info.Invoke(_HtmlService, null);
                        if (info.Name.Contains("ReplaceHtmlInsideHeadTags"))
                        {
                            htmlEmbeddedResource = htmlEmbeddedResource.Replace("<!--HtmlInsideHeadTags-->", injectedContent);
                        }
                        else if (info.Name.Contains("ReplaceHtmlInsideBodyTags"))
                        {
                            // Once body markup has replaced the content marker, the fetched
                            // statement text later finds no marker left to replace.
                            htmlEmbeddedResource = htmlEmbeddedResource.Replace(htmlContentReplaceKey, injectedContent);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception, such as one from an unimplemented method or a method that
                        // needs arguments, is swallowed and the loop goes on. The comparison
                        // result is discarded.
                        _ = ex.GetType() == typeof(NotImplementedException);
                    }
                }
            }

            // The request address is the configured source URL followed directly by the resource
            // parameter, with no separator added.
            string sourcePath = _applicationStore.Properties["PRIVACYSTATEMENT_SOURCE_URL"]?.ToString() + _applicationStore.Properties["PRIVACYSTATEMENT_TRIDION_RESOURCE_PARAMETER"].ToString();
            PrivacyStatmentResponse returData = new PrivacyStatmentResponse();
            try
            { 
                var returnResponse = await _apiRequestService.GetAsync<PrivacyStatmentResponse>(sourcePath, null, null);

                // Relative redirect links are rewritten to point straight at their target, so "<a
                // href=../RedirectPageGeneral.aspx?r=TARGET" becomes "<a href=TARGET".
                var strResult = returnResponse.PrivacyStementText.Replace("<a href=../RedirectPageGeneral.aspx?r=", "<a href=");
                Source = htmlEmbeddedResource.Replace(htmlContentReplaceKey, strResult); 
            }
            catch
            {
                _navigationErrorCommand.Execute(-1);
            }
            // Runs after both the success and failure paths, so the loading flag is cleared either
            // way.
            IsNavigating = false;
        }

        public void ReloadBindingContext()
        {
            IsNavigating = true;
            // Clearing Source forces a fresh change notification even if the reloaded HTML is
            // identical. The null parameters are not read by OnNavigatedTo.
            Source = null;
            OnNavigatedTo(null);
        }

        public void Initialize(INavigationParameters parameters)
        {
            IsNavigating = true;
        }

        private ICommand _navigationErrorCommand;
        public ICommand NavigationErrorCommand => _navigationErrorCommand ?? (_navigationErrorCommand = new DelegateCommand<int?>(async (x) =>
        {
            // Only negative codes are treated as errors: the loading flag is cleared and
            // RefreshPage opens.
            if (x.HasValue && x < 0)
            {
                IsNavigating = false;
                await _navigationService.NavigateAsync($"RefreshPage");
            }
        }));
    }   
}
