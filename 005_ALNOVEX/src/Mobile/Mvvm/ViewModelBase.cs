/*
 * Gives view models one constructor taking the navigation, logging, event and dialog services. It
 * also supplies empty virtual handlers for Prism's navigation, page lifecycle, app lifecycle and
 * destroy callbacks, so subclasses override only what they need. Title raises PropertyChanged
 * through BindableBase, so bound page titles refresh.
 */
using Prism.AppModel;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace ALNOVEX.Mobile.Mvvm
{
    /// <summary>
    /// Base of the parts' view models. Holds the four common services and receives Prism's
    /// navigation, page, application and destroy calls as members that subclasses override.
    /// </summary>
    public class ViewModelBase : BindableBase, INavigationAware, IDestructible, IPageLifecycleAware, IApplicationLifecycleAware
    {
        /// <summary>
        /// These fields are protected and not readonly, so subclasses use the services directly and
        /// can also reassign them.
        /// </summary>
        protected INavigationService _navigationService;
        protected ILoggerFacade _logger;
        protected IEventAggregator _eventAggregator;
        protected IPageDialogService _pageDialogService;

        private string _title;

        public ViewModelBase(INavigationService navigationService, ILoggerFacade logger, IEventAggregator eventAggregator, IPageDialogService pageDialogService)
        {
            _navigationService = navigationService;
            _logger = logger;
            _eventAggregator = eventAggregator;
            _pageDialogService = pageDialogService;
        }

        public string Title
        {
            get { return _title; }
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one.
            set { SetProperty(ref _title, value); }
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        public virtual void OnAppearing()
        {
        }

        public virtual void OnDisappearing()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnSleep()
        {
        }

        /// <summary>
        /// Prism calls Destroy on IDestructible view models when their page is destroyed, so an
        /// override is where event subscriptions are released.
        /// </summary>
        public virtual void Destroy()
        {
        }
    }
}
