using ALNOVEX.MobileTemplate.Helpers;
using ALNOVEX.MobileTemplate.Models;
using System.Windows.Input;
using Xamarin.Forms;

namespace ALNOVEX.MobileTemplate.CustomViews.SlideMenu
{
    /// <summary>
    /// Представление пункта бокового меню-Тема
    /// </summary>
    public partial class NavItemAdHocView : NavItemView
    {
        public string ViewAutomationId { get; }

        /// <summary>
        /// Констуктор
        /// </summary>
        public NavItemAdHocView()
        {
            InitializeComponent();
            BindingContext = this;
        }

        /// <summary>
        /// Создание представления
        /// </summary>
        /// <param name="navItem">Пункт секции навигационного меню</param>
        public NavItemAdHocView(NavItemAdHoc navItem)
        {
            InitializeComponent();
            // An empty or null id from the item keeps the generated id.
            if (!string.IsNullOrEmpty(navItem.AutomationId))
                NavGrid.AutomationId = navItem.AutomationId;
            // The generated test id goes through the attached property, which fills AutomationId
            // only if it is empty; the explicit id above assigns AutomationId directly, so it wins
            // whenever it is given.
            AutomationBinding.SetAutomationId(NavGrid, ViewHelper.GenerateViewAutomationId("NavItemAdHocView", "Grid", navItem.Title));
            BindingContext = this;
            // Set after BindingContext so the bindings in the markup pick up the title from this
            // view.
            NavItemTitle = navItem.Title;

            // When the item has no command, the property keeps its default null value.
            if (navItem.TabOnItemCommand != null)
                TapOnItemCommand = navItem.TabOnItemCommand;

            // A null text leaves the label with whatever text the markup declares.
            if (navItem.NavItemAdHocText != null)
            {
                labelAdHocText.Text = navItem.NavItemAdHocText; ;
            }
        }

        /// <summary>
        /// Команда, вызываемая при нажатии на пункт навигации
        /// </summary>
        public static readonly BindableProperty TapOnItemCommandPropoerty =
            BindableProperty.Create(nameof(TapOnItemCommand),
                                     typeof(ICommand),
                                     typeof(NavItemSwitchView),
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

        /// <summary>
        /// Intentionally left empty; the command is consumed only through binding.
        /// </summary>
        static void TapOnItemCommandPropoertyChanged(BindableObject obj, object oldVal, object newVal)
        {
        }
    }
}
