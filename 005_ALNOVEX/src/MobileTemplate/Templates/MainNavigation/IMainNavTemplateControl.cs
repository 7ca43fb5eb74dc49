/*
 * Contract for a main navigation template. It exposes nav and tab items both as models and as
 * views, a tab view lookup keyed by string that takes an optional current page key, and left,
 * middle and right header views.
 */
using System.Collections;
using System.Collections.Generic;
using ALNOVEX.MobileTemplate.CustomViews.SlideMenu;
using ALNOVEX.MobileTemplate.CustomViews.TabMenu;
using ALNOVEX.MobileTemplate.Models;
using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.Templates.MainNavigation
{
    public interface IMainNavTemplateControl
    {
		IList<NavItemView> GetNavItemViews();
		IList<TabItemView> GetTabItemViewList();
		IList<NavItem> GetNavItems();
		IList<TabItem> GetTabItems();
		IDictionary<string, TabItemView> GetTabItemDic(string currentPageKey = null);
		View GetLeftHeaderItem();
		View GetMidHeaderItem();
		View GetRightHeaderItem();
    }
}
