using ALNOVEX.MobileTemplate.Helpers;
using ALNOVEX.MobileTemplate.Models;

namespace ALNOVEX.MobileTemplate.CustomViews.SlideMenu
{
    /// <summary>
	/// Представление пункта бокового меню-Категория
	/// </summary>
    public partial class NavItemCategoryView : NavItemView
    {     
        public string ViewAutomationId { get; }

        /// <summary>
        /// Создание представления
        /// </summary>
        /// <param name="navItem">Пункт секции навигационного меню</param>
        public NavItemCategoryView(NavItemCategory navItem)
        {
            InitializeComponent();
            // The category title forms part of the generated test id, so it should be distinct
            // among the views of this type.
            AutomationBinding.SetAutomationId(NavGrid, ViewHelper.GenerateViewAutomationId("NavItemCategoryView", "Grid", navItem.Title));
            BindingContext = this;
            // Categories take no command, so this view only displays the title.
            NavItemTitle = navItem.Title;
        }
    }
}
