/*
 * Declares a Prism pub-sub event that announces a tab selection. Its argument carries the tab's
 * name and whether the selection counts as navigation.
 */
using Prism.Events;
using System;

namespace ALNOVEX.MobileTemplate.Models.Events
{
    public class TabItemSelectedEvent : PubSubEvent<TabItemSelectedEventArgs>
    {
    }

    public class TabItemSelectedEventArgs : EventArgs
    {
        public TabItemSelectedEventArgs(string tabItemName, bool isNavigation)
        {
            TabItemName = tabItemName;
            IsNavigation = isNavigation;
        }

        public string TabItemName { get; }
        public bool IsNavigation { get; }
        /// <summary>
        /// Always false, so subscribers never get an animated transition from this argument.
        /// </summary>
        public bool IsAnimated => false;
    }
}
