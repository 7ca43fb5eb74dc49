using ALNOVEX.MobileTemplate.Models;
using ALNOVEX.MobileTemplate.Models.Events;
using Prism.Commands;
using Prism.Events;
using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.CustomViews.TabMenu
{
    /// <summary>
    /// One tab of the tab bar: its image and name. A tap publishes TabItemSelectedEvent with the
    /// tab's name, which marks it selected and navigates to its NavigationUrl.
    /// </summary>
    public class TabItemView : ContentView
    {
        private readonly TabItem _tabItem;
        private readonly Image _image;
        private bool _isSelected;

        public TabItemView(TabItem tabItem, IEventAggregator eventAggregator)
        {
            _tabItem = tabItem;
            _image = new Image { HeightRequest = 24, WidthRequest = 24, HorizontalOptions = LayoutOptions.Center };
            var label = new Label { Text = tabItem.Name, FontSize = 10, HorizontalTextAlignment = TextAlignment.Center };
            Content = new StackLayout { Spacing = 2, Children = { _image, label } };
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new DelegateCommand(() => eventAggregator.GetEvent<TabItemSelectedEvent>().Publish(new TabItemSelectedEventArgs(tabItem.Name, true)))
            });
            IsSelected = tabItem.Selected;
        }

        public string NavigationUrl => _tabItem.NavigationUrl;

        /// <summary>
        /// Switches the image between the selected and unselected one.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                _image.Source = value ? _tabItem.ImgName_Selected : _tabItem.ImgName_Unselected;
                OnPropertyChanged();
            }
        }
    }
}
