/*
 * Base view model that acts on template navigation events only while its page is on screen.
 * OnAppearing subscribes and OnDisappearing removes the subscription, so only visible pages turn a
 * published event into a call on the navigation service. The two must stay paired, because the
 * token field holds only the latest subscription.
 */
using System;
using ALNOVEX.MobileTemplate.Models.Events;
using Prism.AppModel;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using ALNOVEX.MobileTemplate.Helpers;

namespace ALNOVEX.MobileTemplate.CustomPages
{
    public class BaseTemplateViewModel : BindableBase, IPageLifecycleAware
    {
        protected INavigationService NavigationService;
        protected IEventAggregator EventAggregator;
        private SubscriptionToken _subscriptionToken { get; set; }

        public BaseTemplateViewModel(IEventAggregator eventAggregator, INavigationService navigationService)
        {
            EventAggregator = eventAggregator;
            NavigationService = navigationService;
        }
        public virtual void OnAppearing() 
        {
            // Runs the handler on the publisher's thread and keeps a strong reference to it. Each
            // call overwrites the token, so OnDisappearing can remove only the subscription made
            // by the last OnAppearing.
            _subscriptionToken = EventAggregator.GetEvent<TemplateNavigationEvent>().Subscribe(PageNavigationTriggered, ThreadOption.PublisherThread, true);
        }

        public virtual void OnDisappearing()
        {
            EventAggregator.GetEvent<TemplateNavigationEvent>().Unsubscribe(_subscriptionToken);
        }

        /// <summary>
        /// Forward navigation uses the page key and animation flag, going back uses only the flag,
        /// and any other argument type is ignored. Neither task is awaited, so this returns before
        /// navigation finishes.
        /// </summary>
        public void PageNavigationTriggered(BaseTemplateNavigationEventArgs args)
        {
            if (args is TemplateNavigationEventArgs)
            {
                var navArgs = args as TemplateNavigationEventArgs;
                NavigationService.NavigateAsync(navArgs.NavigateToPageKey, null, null, navArgs.IsAnimated);
            }
            else if (args is TemplateGoBackNavigationEventArgs)
            {
                var navArgs = args as TemplateGoBackNavigationEventArgs;
                NavigationService.GoBackAsync(null, null, navArgs.IsAnimated);
            }
        }
    }
}
