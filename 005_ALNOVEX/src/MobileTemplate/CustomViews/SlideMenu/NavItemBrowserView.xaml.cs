using ALNOVEX.MobileTemplate.Helpers;
using ALNOVEX.MobileTemplate.Models;
using System.Windows.Input;
using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.CustomViews.SlideMenu
{
    /// <summary>
    /// Представление пункта бокового меню-Тема
    /// </summary>
    public partial class NavItemBrowserView : NavItemView
    {
        public string ViewAutomationId { get; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public NavItemBrowserView()
        {
            InitializeComponent();
            BindingContext = this;
        }

        /// <summary>
        /// Создание представления
        /// </summary>
        /// <param name="navItem">Пункт секции навигационного меню</param>
        public NavItemBrowserView(NavItemAdHoc navItem)
        {
            InitializeComponent();
            // Only a non-empty id is set here; otherwise the generated one below fills in.
            if (!string.IsNullOrEmpty(navItem.AutomationId))
                NavGrid.AutomationId = navItem.AutomationId;
            // Same ordering as the ad-hoc item: the item's explicit id comes first, and the
            // generated id fills in only when none was given.
            AutomationBinding.SetAutomationId(NavGrid, ViewHelper.GenerateViewAutomationId("NavItemBrowserView", "Grid", navItem.Title));
            BindingContext = this;
            NavItemTitle = navItem.Title;

            // Without a command the tap does nothing, because the property stays null.
            if (navItem.TabOnItemCommand != null)
                TapOnItemCommand = navItem.TabOnItemCommand;
        }

        /// <summary>
        /// Команда, вызываемая при нажатии на пункт навигации
        /// </summary>
        public static readonly BindableProperty TapOnItemCommandPropoerty =
            BindableProperty.Create(nameof(TapOnItemCommand),
                                     typeof(ICommand),
                                     typeof(NavItemBrowserView),
                                     null,
                                     BindingMode.TwoWay,
                                     propertyChanged: TapOnItemCommandPropoertyChanged);
        /// <summary>
        /// Команда, вызываемая при нажатии на пункт меню 
        /// </summary>
        public object TapOnItemCommand
        {
            get => GetValue(TapOnItemCommandPropoerty);
            set => SetValue(TapOnItemCommandPropoerty, value);
        }

        static void TapOnItemCommandPropoertyChanged(BindableObject obj, object oldVal, object newVal)
        {
        }
    }
}
