/*
 * Holds the pieces of a main navigation template: side-menu entries, tab entries and three header
 * views. It keeps tab selection in step through the event aggregator. Either constructor stores
 * the services, builds or takes a name-keyed dictionary of tab views, subscribes to
 * TabItemSelectedEvent and asks NavItemFactory for the menu views. When a tab-selected event
 * arrives, the handler marks the matching tab view selected and clears the others, and it can
 * publish a TemplateNavigationEvent for a page under AnimationNavigationPage. Dispose removes the
 * subscription and drops the item lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileTemplate.CustomViews.SlideMenu;
using ALNOVEX.MobileTemplate.CustomViews.TabMenu;
using ALNOVEX.MobileTemplate.Enums;
using ALNOVEX.MobileTemplate.Models;
using ALNOVEX.MobileTemplate.Models.Events;
using ALNOVEX.MobileTemplate.Services;
using Plugin.Fingerprint.Abstractions;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.Templates.MainNavigation
{
    public class MainNavTemplateControl : IMainNavTemplateControl, IDisposable
    {
        private IEventAggregator _eventAggregator;
        private INavigationService _navigationService;
        private IDeviceInfoService _deviceInfoService;
        private IFingerprint _fingerprintService;

        /// <summary>
        /// This also gates GetNavItemViews: once it is null, because null was passed in or Dispose
        /// ran, that method returns null even though _navItemViews was built.
        /// </summary>
        internal IList<NavItem> _navItems { get; set; }
        internal IList<TabItem> _tabItems { get; set; }
        /// <summary>
        /// Keyed by tab name. Lookups in TabItemSelected and GetTabItemDic compare names
        /// case-insensitively with the current culture. When SetTabItemViewDic builds it, the
        /// default comparer applies, so names that differ only in case can both be keys.
        /// </summary>
        internal IDictionary<string, TabItemView> _tabItemViewDic { get; set; }
        private IList<NavItemView> _navItemViews { get; }
        private MainNavHeaderControl _mainNavHeaderConfig { get; }

        /// <summary>
        /// Held per instance, so each instance subscribes its own handler, and Dispose removes
        /// only that instance's handler.
        /// </summary>
        private SubscriptionToken _tabItemSelectedEventSubscription { get; set; }

        /// <summary>
        /// Builds the tab views from raw TabItem entries, so tabItems must not be null here. A null
        /// navItems is still stored, but the factory gets an empty list instead.
        /// </summary>
        public MainNavTemplateControl(
            IEventAggregator eventAggregator,
            INavigationService navigationService,
            IDeviceInfoService deviceInfoService,
            IFingerprint fingerprintService,
            IList<NavItem> navItems,
            IList<TabItem> tabItems,
            MainNavHeaderControl headerConfig
            )
        {
            _eventAggregator = eventAggregator;
            _navigationService = navigationService;   
            _deviceInfoService = deviceInfoService;
            _fingerprintService = fingerprintService;
            _mainNavHeaderConfig = headerConfig;

            _navItems = navItems;
            _tabItems = tabItems;

            // Builds the dictionary before subscribing, so the handler never finds it null when
            // this constructor is used.
            SetTabItemViewDic();

            SubscribeTabItemSelectedEvent();

            _navItemViews = NavItemFactory.GetNavItenContentViews(_eventAggregator, _navigationService, _deviceInfoService, _fingerprintService, navItems ?? new List<NavItem>());
        }

        /// <summary>
        /// Takes ready-made tab views and uses the given dictionary directly, so the caller shares
        /// it. _tabItems stays null, so GetTabItems returns null for instances built this way.
        /// </summary>
        public MainNavTemplateControl(
            IEventAggregator eventAggregator,
            INavigationService navigationService,
            IDeviceInfoService deviceInfoService,
            IFingerprint fingerprintService,
            IList<NavItem> navItems,
            IDictionary<string, TabItemView> tabItemViewDic,
            MainNavHeaderControl headerConfig
            )
        {
            _eventAggregator = eventAggregator;
            _navigationService = navigationService;
            _deviceInfoService = deviceInfoService;
            _fingerprintService = fingerprintService;
            _mainNavHeaderConfig = headerConfig;

            _navItems = navItems;
            _tabItemViewDic = tabItemViewDic;

            SubscribeTabItemSelectedEvent();

            _navItemViews = NavItemFactory.GetNavItenContentViews(_eventAggregator, _navigationService, _deviceInfoService, _fingerprintService, navItems ?? new List<NavItem>());
        }

        private void SubscribeTabItemSelectedEvent()
        {
            if (_tabItemSelectedEventSubscription == null)
            {
                // The last argument keeps a strong reference to this instance, so the aggregator
                // holds it until Unsubscribe runs. PublisherThread runs the handler on whichever
                // thread publishes. The null check stops a second call from adding a second
                // handler.
                _tabItemSelectedEventSubscription = _eventAggregator.GetEvent<TabItemSelectedEvent>().Subscribe(TabItemSelected, ThreadOption.PublisherThread, true);
            }
        }

        private void UnsubscribeTabItemSelectedEvent()
        {
            if (_tabItemSelectedEventSubscription != null)
            {
                _eventAggregator.GetEvent<TabItemSelectedEvent>().Unsubscribe(_tabItemSelectedEventSubscription);
                // Clearing the token makes a repeated Dispose harmless and lets
                // SubscribeTabItemSelectedEvent subscribe again.
                _tabItemSelectedEventSubscription = null;
            }
        }

        /// <summary>
        /// Visits every key. For example, with tabs "Home" and "Profile" and TabItemName "home",
        /// Home is selected and Profile is cleared. If no name matches, every tab ends up
        /// deselected and nothing is published.
        /// </summary>
        public void TabItemSelected(TabItemSelectedEventArgs args)
        {
            foreach (string itemName in _tabItemViewDic.Keys)
            {
                if (string.Equals(args.TabItemName, itemName, StringComparison.CurrentCultureIgnoreCase))
                {
                    TabItemView selectedTabItemView = _tabItemViewDic[itemName];
                    selectedTabItemView.IsSelected = true;
                    // For example, a NavigationUrl of "HomePage" gives
                    // "/AnimationNavigationPage/HomePage".
                    string navToPageKey = $"/AnimationNavigationPage/{selectedTabItemView.NavigationUrl}";
                    // When this is false, only the selection flags change.
                    if (args.IsNavigation)
                    {
                        //TabItem做導頁用
                        _eventAggregator.GetEvent<TemplateNavigationEvent>().Publish(new TemplateNavigationEventArgs
                        {
                            NavigateToPageKey = navToPageKey,
                            IsAnimated = args.IsAnimated
                        });
                    }
                }
                else
                {
                    // Writes only to tabs that are currently selected, so unselected ones are left
                    // untouched.
                    if (_tabItemViewDic[itemName].IsSelected)
                    {
                        _tabItemViewDic[itemName].IsSelected = false;
                    }
                }
            }
        }

        private void SetTabItemViewDic()
        {
            if (_tabItemViewDic == null)
            {
                _tabItemViewDic = new Dictionary<string, TabItemView>();
                // Views are created in ascending Priority. A repeated tab name makes
                // Dictionary.Add throw ArgumentException.
                foreach (TabItem tabItem in _tabItems.OrderBy(x => x.Priority))
                {
                    TabItemView tabItemView = new(tabItem, _eventAggregator);
                    _tabItemViewDic.Add(tabItem.Name, tabItemView);
                }
            }
        }

        public IList<TabItemView> GetTabItemViewList()
        {
            // Returns null when no dictionary exists.
            return _tabItemViewDic?.Values?.ToList();
        }

        /// <summary>
        /// With a page key, the tab whose name equals the key (ignoring case) becomes selected and
        /// every other tab is cleared, without publishing anything. For example, the key "profile"
        /// selects "Profile". A null or empty key returns the dictionary unchanged.
        /// </summary>
        public IDictionary<string, TabItemView> GetTabItemDic(string currentPageKey = null)
        {
            if (!string.IsNullOrEmpty(currentPageKey))
            {
                foreach (string itemName in _tabItemViewDic.Keys)
                {
                    _tabItemViewDic[itemName].IsSelected = string.Equals(itemName, currentPageKey, StringComparison.CurrentCultureIgnoreCase);
                }
            }

            return _tabItemViewDic;
        }

        public IList<TabItem> GetTabItems()
        {
            return _tabItems;
        }

        public IList<NavItemView> GetNavItemViews()
        {
            if (_navItems != null)
            {
                return _navItemViews;
            }
            return null;
        }

        public IList<NavItem> GetNavItems()
        {
            return _navItems;
        }

        /// <summary>
        /// Each of the three header getters returns null when no header config was supplied.
        /// </summary>
        public View GetLeftHeaderItem()
        {
            if (_mainNavHeaderConfig != null)
            {
                return _mainNavHeaderConfig.LeftView;
            }
            return null;
        }

        public View GetMidHeaderItem()
        {
            if (_mainNavHeaderConfig != null)
            {
                return _mainNavHeaderConfig.MidView;
            }
            return null;
        }

        public View GetRightHeaderItem()
        {
            if (_mainNavHeaderConfig != null)
            {
                return _mainNavHeaderConfig.RightView;
            }
            return null;
        }

        /// <summary>
        /// Removes this instance's subscription and clears its token. The tab views
        /// themselves are not released.
        /// </summary>
        public void Dispose()
        {
            // Afterwards GetNavItemViews and GetTabItems return null, but _tabItemViewDic is kept,
            // so GetTabItemDic still works.
            UnsubscribeTabItemSelectedEvent();

            _navItems = null;
            _tabItems = null;
        }
    }

    /// <summary>
    /// Holds three header views that are fixed at construction. Any of them may be null, and the
    /// matching getters then return null.
    /// </summary>
    public class MainNavHeaderControl
    {
        public MainNavHeaderControl(View leftView, View midView, View rightView)
        {
            LeftView = leftView;
            MidView = midView;
            RightView = rightView;
        }

        public View LeftView { get; }
        public View MidView { get; }
        public View RightView { get; }
    }

    /// <summary>
    /// Pairs a background type with an image name. Both are set once, in the constructor.
    /// </summary>
    public class MainNavBackgroundImage {
        public MainNavBackgroundImage(MainNavBackgroundType type, string imageName)
        {
            this.Type = type;
            this.ImageName = imageName;
        }

        public MainNavBackgroundType Type { get; }
        public string ImageName { get; }
    }
}
