/*
 * Shows one slide-menu entry that, when tapped, publishes a TemplateNavigationEvent carrying its
 * navigation URL as the page key, leaving the navigation itself to subscribers. It builds on
 * NavItemView, whose NavItemTitle backs Title here, and keeps its URL in its own bindable
 * property. One constructor takes a menu model plus injected services. The parameterless one
 * serves items declared in markup and takes the aggregator from DelegateContainer. In both cases
 * the view is its own binding context and the tap command is created lazily.
 */
using ALNOVEX.MobileTemplate.Enums;
using ALNOVEX.MobileTemplate.Helpers;
using ALNOVEX.MobileTemplate.Models;
using ALNOVEX.MobileTemplate.Models.Events;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Logging;
using Prism.Navigation;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.MobileTemplate.CustomViews.SlideMenu
{
    public partial class NavItemNavigationView : NavItemView
    {
        #region Private Properties

        private INavigationService _navigationService { get; }
        private IEventAggregator _eventAggregator { get; }
        private ICommand _navItemTappedCommand { get; set; }

        #endregion

        #region Bindable Properties

        public static readonly BindableProperty CommandPropoerty =
            BindableProperty.Create(nameof(Command), typeof(string), typeof(NavItemNavigationView), default(string), BindingMode.TwoWay);

        public static readonly BindableProperty NavigationUrlPropoerty =
            BindableProperty.Create(nameof(NavigationUrl), typeof(string), typeof(NavItemGroupView), default(string), BindingMode.TwoWay, propertyChanged: NavigationUrlPropoertyChanged);

        #endregion

        #region IView Definition

        /// <summary>
        /// Exposes the named divider element so callers can style or hide it.
        /// </summary>
        public BoxView Divider => bvDivider;

        #endregion


        public NavItemNavigationView(NavItemNavigation navItem, INavigationService navigationService, IEventAggregator eventAggregator)
        {
            InitializeComponent();
            //Binding for UI Testing
            NavGrid.SetAutomationId(ViewHelper.GenerateViewAutomationId(nameof(NavItemNavigationView), "Grid", navItem.Title));

            BindingContext = this;

            _navigationService = navigationService;
            _eventAggregator = eventAggregator;

            NavItemTitle = navItem.Title;
            // This URL is what NavItemTapped later publishes as the page key.
            NavigationUrl = navItem.Url;
        }

        /// <summary>
        /// For an item declared in XAML (SlideMenu.xaml) with Title, ImageResource and
        /// NavigationPage; it publishes through the aggregator DelegateContainer holds.
        /// </summary>
        public NavItemNavigationView()
        {
            InitializeComponent();
            BindingContext = this;
            // The aggregator is read once here, so DelegateContainer must already hold it when the
            // view is created, or tapping fails on a null aggregator.
            _eventAggregator = DelegateContainer.EventAggregator;
        }

        /// <summary>
        /// Using as string returns null whenever the stored title is not a string.
        /// </summary>
        public string Title
        {
            get => NavItemTitle as string;
            set => NavItemTitle = value;
        }

        public string ImageResource { get; set; }

        /// <summary>
        /// Alias that lets markup set the URL under the name NavigationPage.
        /// </summary>
        public string NavigationPage
        {
            get => NavigationUrl as string;
            set => NavigationUrl = value;
        }

        public object NavigationUrl
        {
            get { return GetValue(NavigationUrlPropoerty); }
            set { SetValue(NavigationUrlPropoerty, value); }
        }

        public ICommand NavItemTappedCommand => _navItemTappedCommand ?? (_navItemTappedCommand = new DelegateCommand(NavItemTapped));

        /// <summary>
        /// A non-string NavigationUrl is published as a null page key.
        /// </summary>
        private void NavItemTapped()
        {
            _eventAggregator.GetEvent<TemplateNavigationEvent>().Publish(new TemplateNavigationEventArgs() { NavigateToPageKey = NavigationUrl as string });
        }

        public object Command
        {
            get { return GetValue(CommandPropoerty); }
            set { SetValue(CommandPropoerty, value); }
        }

        private static void NavigationUrlPropoertyChanged(BindableObject obj, object oldVal, object newVal)
        {
        }

    }
}
