/*
 * View model for the ViewA page. The constructor sets the title from localized resources and asks
 * the embedded resource service for a JavaScript string tied to ViewA, which it exposes through
 * the bindable OnContentLoadedScript property. It also offers two commands, one taking a web view
 * navigation decision handler and one taking a string, each created on first use.
 */
using System.Windows.Input;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Mvvm;
using ALNOVEX.Mobile.SessionTracking.Services.Resources;
using ALNOVEX.Mobile.SessionTracking.Services.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using Xam.Plugin.WebView.Abstractions.Delegates;

namespace ALNOVEX.Mobile.SessionTracking.Services.ViewModels
{
    public class ViewAViewModel : ViewModelBase
    {
        #region Private members

        private string _onContentLoadedScript;
        private ICommand _navigationStartedCommand;
        private ICommand _fooCallbackCommand;

        #endregion

        #region Public members

        public string OnContentLoadedScript
        {
            get => _onContentLoadedScript;
            set => SetProperty(ref _onContentLoadedScript, value);
        }

        #endregion

        #region Constructors

        public ViewAViewModel(INavigationService navigationService, ILoggerFacade logger, IEventAggregator eventAggregator,
                              IPageDialogService pageDialogService, IEmbeddedResourceService embeddedResourceService)
            : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            Title = AppResources.ViewATitle;

            OnContentLoadedScript = embeddedResourceService.GetJavascriptPage<ViewA>(null, "##");
        }

        #endregion

        #region Commands

        /// <summary>
        /// The ?? assignment builds the command on the first read and stores it in its field, so
        /// every later read and every binding gets the same instance. FooCallbackCommand follows
        /// the same pattern.
        /// </summary>
        public ICommand NavigationStartedCommand => _navigationStartedCommand ?? (_navigationStartedCommand = new DelegateCommand<DecisionHandlerDelegate>(e =>
        {
        }));

        public ICommand FooCallbackCommand => _fooCallbackCommand ?? (_fooCallbackCommand = new DelegateCommand<string>(e =>
        {
        }));

        #endregion
    }
}
