/*
 * Handles a card picked in a ListView by opening the resource page for its id, then publishing a
 * navigation event naming "FeaturedList". The constructor stores the navigation service in a
 * static field, so every instance navigates with the service of the most recently built one.
 */
using System;
using ALNOVEX.DORREZO.ResourceLibrary.Events;
using ALNOVEX.Mobile.Mvvm;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using ResourceLibrary.FeaturedList.Models;
using Xamarin.Forms;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Common.Services.Services;

namespace ResourceLibrary.FeaturedList.ViewModels
{
    public class FeaturedListViewModel: ViewModelBase
    {
        private readonly IAccountContext _accountContext;
        private static INavigationService _navigationService;
        public FeaturedListViewModel(INavigationService navigationService, ILoggerFacade logger, IEventAggregator eventAggregator, IPageDialogService pageDialogService, IAccountContext  accountContext) : base(navigationService, logger, eventAggregator, pageDialogService)
        {
            _accountContext = accountContext;
            _navigationService = navigationService;
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {

        }
        /// <summary>
        /// Expects sender to be a ListView whose SelectedItem is a ResourceCard. The event is
        /// published only after the navigation task completes.
        /// </summary>
        async void CardTapped(object sender, SelectedItemChangedEventArgs e)
        {
            var myListView = (ListView)sender;
            var curCard = (ResourceCard)myListView.SelectedItem;
            var id = curCard.id;
            await _navigationService.NavigateAsync(new Uri("ResourcePage?id=" + id, UriKind.Relative));
            _eventAggregator.GetEvent<PageNavigationEvent>().Publish("FeaturedList");
        }
    }
}
