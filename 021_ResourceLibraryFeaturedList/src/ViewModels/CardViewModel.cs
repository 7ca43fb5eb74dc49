/*
 * Builds a tap recognizer that reads the tapped card from the view's binding context. It then
 * opens the resource page for that card's id and publishes a navigation event naming
 * "FeaturedList".
 */
using ALNOVEX.DORREZO.ResourceLibrary.Events;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.Mvvm;
using Prism.Events;
using Prism.Logging;
using Prism.Navigation;
using Prism.Services;
using ResourceLibrary.FeaturedList.Models;
using System;
using Xamarin.Forms;

namespace ResourceLibrary.FeaturedList.ViewModels
{
    public class CardViewModel : ViewModelBase
    {
        public CardViewModel(INavigationService navigationService, ILoggerFacade logger, IEventAggregator eventAggregator, IPageDialogService pageDialogService,IAccountContext accountContext)  : base(navigationService, logger, eventAggregator, pageDialogService)
        {
        }
        /// <summary>
        /// Each call returns a new recognizer with its own handler. Attach it only to a view whose
        /// BindingContext is a ResourceCard, or the cast in the handler throws.
        /// </summary>
        public TapGestureRecognizer AddCardOnClickedEvent()
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += async (s, e) =>
            {
                var currentCard = (ResourceCard)((View)s).BindingContext;
                var id = currentCard.id;
                // The URI is relative: for example, id 7 gives "ResourcePage?id=7". Navigation
                // uses ResourceCardModel's static service rather than this view model's.
                await ResourceCardModel._navigationService.NavigateAsync(new Uri("ResourcePage?id=" + id, UriKind.Relative));
                _eventAggregator.GetEvent<PageNavigationEvent>().Publish("FeaturedList");
            };
            return tapGestureRecognizer;
        }
    }
}
