using ALNOVEX.MobileTemplate.Helpers;
using ALNOVEX.MobileTemplate.Models;
using System.Collections.Generic;

namespace ALNOVEX.MobileTemplate.CustomViews.SlideMenu
{
    /// <summary>
	/// Представление группового пункта бокового меню
	/// </summary>
    public partial class NavItemGroupView : NavItemView
    {
        /// <summary>
        /// Внутренние представления пунктов бокового меню
        /// </summary>
        public IList<NavItemView> ChildNavItemViews { get; }
        /// <summary>
        /// Название группы пунктов меню
        /// </summary>
        public string Title { get; }

        public string ViewAutomationId { get; }

        /// <summary>
        /// Создание представления
        /// </summary>
        /// <param name="childNavItemViews">Подменю</param>
        /// <param name="title">Название секции меню</param>
        public NavItemGroupView(IList<NavItemView> childNavItemViews, string title)
        {
            InitializeComponent();
            // The test id is derived from the group title, so two groups with the same title end
            // up with the same id.
            AutomationBinding.SetAutomationId(NavGrid, ViewHelper.GenerateViewAutomationId("NavItemGroupView", "Grid", title));
            BindingContext = this;
            Title = title;

            // The list is stored by reference, so later changes made by the caller are seen
            // through this property.
            ChildNavItemViews = childNavItemViews;
        }
    }
}
