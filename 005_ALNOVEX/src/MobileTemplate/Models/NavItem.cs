/*
 * Defines the descriptors for slide-menu entries. Each entry carries a title, a NavItemType, a
 * priority and an automation id. NavItemFactory sorts the entries by priority and switches on Type
 * to pick a view, casting to the subclass it expects. Category, Group, Navigation and Switch fix
 * their own type. AdHoc and Predefined take the type from the caller, so the caller must pass a
 * type the factory pairs with that class. Groups nest further entries, which the factory renders
 * recursively.
 */
using ALNOVEX.MobileTemplate.Enums;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.Models
{
    public class NavItem
    {
        protected NavItem(string title, NavItemType type, int priority, string automationId)
        {
            Title = title;
            Type = type;
            Priority = priority;
            AutomationId = automationId;
        }

        public string AutomationId { get; }
        public string Title { get; }
        public NavItemType Type { get; }
        /// <summary>
        /// Sort key: lower values are shown first. The ordering applies within one list or group
        /// only.
        /// </summary>
        public int Priority { get; }
    }

    public class NavItemAdHoc : NavItem
    {
        public bool isContent { get; set; }
        public ICommand TabOnItemCommand { get; }
        public string NavItemAdHocText { get; set; }

        /// <summary>
        /// The command has no setter, so this constructor is the only place it can be set.
        /// isContent is not touched here. The factory also builds browser entries from this class.
        /// </summary>
        public NavItemAdHoc(string title, NavItemType type, int priority, ICommand tabOnItemCommand, string content, string automationId) : base(title, type, priority, automationId)
        {
            if(tabOnItemCommand != null)
            {
                TabOnItemCommand = tabOnItemCommand;
            }

            if(content != null)
            {
                NavItemAdHocText = content;
            }
                
        }
    }

    public class NavItemCategory : NavItem
    {
        /// <summary>
        /// Uses an empty automation id, and the factory does not copy the automation id onto
        /// category views.
        /// </summary>
        public NavItemCategory(string title, int priority) : base(title, NavItemType.Category, priority, string.Empty)
        {
        }
    }
    
    public class NavItemGroup : NavItem
    {
        /// <summary>
        /// The child list is kept by reference, not copied. The factory sorts and renders it as its
        /// own nested list.
        /// </summary>
        public NavItemGroup(string title, int priority, IList<NavItem> childNavItems) : base(title, NavItemType.Group, priority, string.Empty)
        {
            ChildNaviItems = childNavItems;
        }

        public IList<NavItem> ChildNaviItems { get; }
    }

    public class NavItemNavigation : NavItem
    {
        public NavItemNavigation(string title, int priority, string url, string automationId) : base(title, NavItemType.Navigation, priority, automationId)
        {
            this.Url = url;
        }

        public string Url { get; set; }
    }

    public class NavItemPredefined : NavItem
    {
        public NavItemPredefined(string title, NavItemType type, int priority, string automationId) : base(title, type, priority, automationId)
        {
        }
    }

    public class NavItemSwitch : NavItem
    {
        public bool IsToggled { get; }
        public ICommand TappedOnSwitchCommand { get; }

        /// <summary>
        /// The switch's initial state and command are fixed once set here. Only the command can
        /// report later toggles.
        /// </summary>
        public NavItemSwitch(string title, int priority, ICommand tappedOnSwitchCommand, bool isToggled, string automationId) : base(title, NavItemType.Switch, priority, automationId)
        {
            TappedOnSwitchCommand = tappedOnSwitchCommand;
            IsToggled = isToggled;
        }
    }
}
