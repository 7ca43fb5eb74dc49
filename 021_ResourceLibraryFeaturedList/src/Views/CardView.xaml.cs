/*
 * Card view that sizes its thumbnail from its allocated width and, when tapped, sends the bound
 * ResourceCard's id through MessagingCenter under "CardNavigation".
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ResourceLibrary.FeaturedList.Models;

namespace ResourceLibrary.FeaturedList.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardView : ContentView
    {
        public CardView()
        {
            InitializeComponent();
            AddCardOnClickedEvent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            thumbnail.WidthRequest = width;
            // Height is width divided by 1.778, e.g. width 320 gives height about 180.
            thumbnail.HeightRequest = width / 1.778;
        }


        public Command CardTappedCommand { get; }


        private void AddCardOnClickedEvent()
        {
            var card_tap = new TapGestureRecognizer();
            card_tap.Tapped += (s, e) => {
                // The sender is the tapped view; its BindingContext must be a ResourceCard or the
                // cast throws.
                ResourceCard resource = (ResourceCard)((View)s).BindingContext;
                string rid = resource.id;
                MessagingCenter.Send(this, "CardNavigation", rid);
            };

            ResourceCardView.GestureRecognizers.Add(card_tap);
        }

    }
}
