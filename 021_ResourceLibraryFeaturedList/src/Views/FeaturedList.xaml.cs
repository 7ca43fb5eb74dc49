/*
 * A content view listing featured resource cards, bound to the card list of a ResourceCardModel
 * built from the injected services. Card navigation arrives as a "CardNavigation" message from
 * CardView, which opens the resource page and then publishes a navigation event naming
 * "FeaturedList". GetFeaturedList places this view's content into a host page's layout.
 */
using System;
using ALNOVEX.DORREZO.ResourceLibrary.Events;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Prism.AppModel;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using ResourceLibrary.FeaturedList.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ResourceLibrary.FeaturedList.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeaturedList : ContentView
    {
        private readonly IAccountContext _accountContext;
        private readonly IApplicationStore _applicationStore;
        private readonly IEventAggregator _eventAggregator;
        public INavigationService _navigationService;
        private string _navigateToFod;
        public FeaturedList(INavigationService navigationService, IAccountContext accountContext, IApplicationStore applicationStore, IEventAggregator eventAggregator)
        {
            _accountContext = accountContext;
            _navigationService = navigationService;
            _applicationStore = applicationStore;
            _eventAggregator = eventAggregator;
            // Must run before the lines below, because ViewAll and listView are the named XAML
            // elements it creates.
            InitializeComponent();
            NavigateCommand = new Command(async () => await _navigationService.NavigateAsync("/FitnessMasterDetailPage?pageId=DigitalWorkoutsLandingPage/CustomNavigationPage/DigitalWorkoutsLandingPage"));
            // Lets ViewAll's bindings resolve against this view's own properties, such as
            // NavigateCommand.
            ViewAll.BindingContext = this;
            var resourceCardModel = new ResourceCardModel(_accountContext, _navigationService, _applicationStore);
            listView.ItemsSource = resourceCardModel.cardList;
            SubscribeCardNavigationEvent();
        }
        /// <summary>
        /// "View All": the digital workouts landing page, opened in the menu's page as the menu opens it.
        /// </summary>
        public Command NavigateCommand { get; }
        public string NavigateToFod
        {
            get => _navigateToFod;
            set => _navigateToFod = value;
        }
        public void SubscribeCardNavigationEvent()
        {
            // This view is the subscriber, so the handler runs for every CardNavigation message
            // any CardView sends while the subscription stands.
            MessagingCenter.Subscribe<CardView, string>(this, "CardNavigation", async (CardView sender, string id) =>
            {
                // The leading slash makes Prism navigate absolutely, resetting the stack. For
                // example, id 42 gives "/ResourcePage?id=42&name=FeaturedList".
                await _navigationService.NavigateAsync("/ResourcePage?id=" + id + "&name=FeaturedList");
                _eventAggregator.GetEvent<PageNavigationEvent>().Publish("FeaturedList");
            });
        }
        public View GetFeaturedList(View pageContent)
        {
            // pageContent must contain a StackLayout named "featuredlist"; otherwise the lookup
            // yields null and the Add throws.
            var featredlist = pageContent.FindByName<StackLayout>("featuredlist");
            featredlist.Children.Add(Content);
            return pageContent;
        }
        async void CardTapped(object sender, ItemTappedEventArgs e)
        {
            var myListView = (ListView)sender;
            var curCard = (ResourceCard)myListView.SelectedItem;
            var id = curCard.id;
            await _navigationService.NavigateAsync(new Uri("ResourcePage?id=" + id, UriKind.Relative));
            _eventAggregator.GetEvent<PageNavigationEvent>().Publish("FeaturedList");
        }

        void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
        }
    }
}
