/*
 * Builds the slide-menu views from a list of NavItem descriptors. It sorts a copy of the list by
 * Priority, then maps each item's NavItemType to a view, casting the item to the class that view
 * expects. Most views also get the item's automation id. Group items recurse with the same
 * services, so each nesting level is sorted independently. The navigation, event, device and
 * fingerprint services are passed only to the views that need them.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileTemplate.CustomViews.MainNavTemplate.SlideMenu.Predefined;
using ALNOVEX.MobileTemplate.CustomViews.SlideMenu;
using ALNOVEX.MobileTemplate.Models;
using Plugin.Fingerprint.Abstractions;
using Prism.Events;
using Prism.Navigation;
using System.Collections.Generic;
using System.Linq;
using ALNOVEX.MobileTemplate.Helpers;
using ALNOVEX.MobileTemplate.Enums;

namespace ALNOVEX.MobileTemplate.Services
{
    public static class NavItemFactory
    {
        public static IList<NavItemView> GetNavItenContentViews(
            IEventAggregator eventAggregator, 
            INavigationService navigationService, 
            IDeviceInfoService deviceInfoService,
            IFingerprint fingerprintService,
            IList<NavItem> navItems)
        {
            // New list on every call, so recursive calls for groups return separate lists that
            // become each group's children.
            IList<NavItemView> NavItemContentViews = new List<NavItemView>();
            //Ordering navItems in order by property Priority
            foreach (var item in navItems.ToList().OrderBy(x => x.Priority))
            {
                // Any type not matched below falls through and adds no view, so unknown entries
                // are silently dropped.
                switch (item.Type)
                {
                    case NavItemType.Navigation:
                        NavItemContentViews.Add(
                            new NavItemNavigationView((item as NavItemNavigation), navigationService, eventAggregator) 
                            { AutomationId = item.AutomationId });
                        break;
                    case NavItemType.AdHoc:
                        NavItemContentViews.Add(
                            new NavItemAdHocView((item as NavItemAdHoc)) 
                            { AutomationId = item.AutomationId });
                        break;
                    case NavItemType.Switch:
                        NavItemContentViews.Add(
                            new NavItemSwitchView((item as NavItemSwitch)) 
                            { AutomationId = item.AutomationId });
                        break;
                    // Category views get no automation id here.
                    case NavItemType.Category:
                        NavItemContentViews.Add(
                            new NavItemCategoryView((item as NavItemCategory))); 
                        break;
                    case NavItemType.Group:
                        // Recursion with the group's children, for example a group holding a
                        // priority-2 and a priority-1 item renders the priority-1 item first. The
                        // resulting views are wrapped under the group's title.
                        var subitems = GetNavItenContentViews(eventAggregator, navigationService, deviceInfoService, fingerprintService, (item as NavItemGroup).ChildNaviItems);
                        NavItemContentViews.Add(
                            new NavItemGroupView(subitems, item.Title));
                        break;
                    case NavItemType.Predefinded_BiometricIdSwitch:
                        // Besides the predefined item and three services, this view also receives
                        // the shared account context from DelegateContainer.
                        NavItemContentViews.Add(
                            new BiometricIdSwitchView((item as NavItemPredefined), fingerprintService, eventAggregator, deviceInfoService,DelegateContainer.AccountContext)
                            {  AutomationId = item.AutomationId});
                        break;
                    // Browser entries are expected as NavItemAdHoc instances with type Browser;
                    // another class would cast to null.
                    case NavItemType.Browser:
                        NavItemContentViews.Add(
                            new NavItemBrowserView((item as NavItemAdHoc)) 
                            { AutomationId = item.AutomationId });
                        break;
                }
            }
            // Returned in priority order, one view per recognised item.
            return NavItemContentViews;
        }
    }
}
