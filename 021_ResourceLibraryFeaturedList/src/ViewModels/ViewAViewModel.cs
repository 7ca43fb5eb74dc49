/*
 * Supplies a web view page with its title, a script taken from embedded resources for ViewA, and
 * two commands that only write to debug output. The script is loaded once in the constructor and
 * set through SetProperty, so a bound view is notified of it.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Mvvm;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using ResourceLibrary.FeaturedList.Resources;
using System.Windows.Input;
using ResourceLibrary.FeaturedList.Views;
using Xam.Plugin.WebView.Abstractions.Delegates;
using System.Diagnostics;
namespace ResourceLibrary.FeaturedList.ViewModels
{
    public class ViewAViewModel : ViewModelBase
    {
        private string _onContentLoadedScript;
        private ICommand _navigationStartedCommand;
        private ICommand _fooCallbackCommand;

        public string OnContentLoadedScript
        {
            get => _onContentLoadedScript;
            set => SetProperty(ref _onContentLoadedScript, value);
        }

        public ViewAViewModel(
            INavigationService navigationService,
            ILoggerFacade logger,
            IEventAggregator eventAggregator,
            IPageDialogService pageDialogService,
            IEmbeddedResourceService embeddedResourceService)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            Title = AppResources.ViewATitle;
            OnContentLoadedScript = embeddedResourceService.GetJavascriptPage<ViewA>(null, "##");
        }

        /// <summary>
        /// Both commands are created on first read and cached in their backing fields, so every
        /// binding gets the same instance.
        /// </summary>
        public ICommand NavigationStartedCommand =>
            _navigationStartedCommand ?? (_navigationStartedCommand =
                new DelegateCommand<DecisionHandlerDelegate>(e =>
                {
                    // Logs the URI the web view is about to open. The decision handler's other
                    // members are left untouched here.
                    Debug.WriteLine("Navigating to: " + e.Uri);
                }));

        public ICommand FooCallbackCommand =>
            _fooCallbackCommand ?? (_fooCallbackCommand =
                new DelegateCommand<string>(e =>
                {
                    Debug.WriteLine(e);
                }));

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {

        }
    }
}
