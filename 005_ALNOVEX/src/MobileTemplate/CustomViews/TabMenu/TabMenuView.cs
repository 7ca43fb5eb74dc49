using System.Collections.Generic;
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.CustomViews.TabMenu
{
    /// <summary>
    /// The tab bar: the tab views side by side in equal columns, in list order.
    /// </summary>
    public class TabMenuView : ContentView
    {
        public TabMenuView(IList<TabItemView> tabItemViews, DeviceInfo deviceInfo)
        {
            var grid = new Grid { ColumnSpacing = 0 };
            for (var i = 0; i < tabItemViews.Count; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.Children.Add(tabItemViews[i], i, 0);
            }
            Content = grid;
        }
    }
}
