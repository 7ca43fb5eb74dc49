/*
 * Hosts the main navigation layout. A templated grid holds a header, the page content, a tab bar
 * and the bottom area. The constructors take a control that supplies the header items, nav items
 * and tab items, and a device-info snapshot. The constructor then sizes the grid rows for notched
 * devices and Android and adds a grey background behind rows 3 and 4. Rearrange must be called
 * after the control is set. It places the header background, the header items, the content
 * presenter and the tab menu, choosing between a tall default header and a slim one.
 */
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileTemplate.CustomViews.MainNavTemplate.Header;
using ALNOVEX.MobileTemplate.CustomViews.TabMenu;
using ALNOVEX.MobileTemplate.Helpers;
using ALNOVEX.MobileTemplate.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.MobileTemplate.Templates.MainNavigation
{
	[ContentProperty("Content")]
	public partial class MainNavTemplateView : ContentView
	{
        /// <summary>
        /// Grid taken from the control template. Every step indexes rows 0 to 4 and columns 0 to 2,
        /// so the template must define at least that many.
        /// </summary>
        readonly Grid _mainGrid;
        readonly DeviceInfo _deviceInfo;

        /// <summary>
        /// Parameterless path, as used from XAML, resolving both dependencies through
        /// DependencyService.
        /// </summary>
        public MainNavTemplateView () : 
            this(DependencyService.Resolve<IMainNavTemplateControl>(), DependencyService.Resolve<IDeviceInfoService>())
        {
            
        }

        /// <summary>
        /// Device info is read once here and reused for every later layout decision.
        /// </summary>
        public MainNavTemplateView(IMainNavTemplateControl mainNavTemplateControl, IDeviceInfoService deviceInfoService) : 
            this(mainNavTemplateControl, deviceInfoService.GetDeviceInfo())
        {
           
        }

        public MainNavTemplateView(IMainNavTemplateControl mainNavTemplateControl, DeviceInfo deviceInfo)
        {
            // Must run first: the template grid only exists after the XAML is loaded.
            InitializeComponent();
            MainNavTemplate = mainNavTemplateControl;
            _deviceInfo = deviceInfo;
            _mainGrid = this.FindTemplateElementByName<Grid>(Constants.Grid_Name_MainNavTemplateGrid);

            // Notched devices get fixed heights of 44 for the top row and 39 for the bottom row.
            if (_deviceInfo.HasNotch())
            {
                _mainGrid.RowDefinitions[0].Height = new GridLength(44);
                _mainGrid.RowDefinitions[4].Height = new GridLength(39);
            }

            // Spans columns 0 to 2 and rows 3 to 4. It is added before the tab menu, which
            // Rearrange places later, so the menu is drawn on top.
            _mainGrid.Children.Add(new BoxView { BackgroundColor = Color.FromHex("#e3e3e5") }, 0, 3, 3, 5);

            // Runs after the notch check, so on Android row 0 is always collapsed and row 3
            // becomes 59 high.
            if (Device.RuntimePlatform == Device.Android)
            {
                _mainGrid.RowDefinitions[0].Height = new GridLength(0);
                _mainGrid.RowDefinitions[3].Height = new GridLength(59); 
            }
        }

		/// <summary>
		/// Read by Rearrange, AddHeader and AddTabMenu, so it must be non-null before Rearrange
		/// runs.
		/// </summary>
		public IMainNavTemplateControl MainNavTemplate { get; set; }

        public void SetMainNavTemplateControl(MainNavTemplateControl control)
        {
            MainNavTemplate = control;
        }

        /// <summary>
        /// With the default header, the background covers rows 0 and 1, the header items sit in row
        /// 1 and the content is in row 2. Otherwise the background covers only row 0 and the
        /// content spans rows 1 and 2. Every call adds new children without removing earlier ones.
        /// </summary>
        public void Rearrange(bool defaultHeader)
		{
			var headerBoxView = new BoxView { BackgroundColor = Color.FromHex("#00395A") };

            // The content presenter is fetched from the template by name and moved into the grid
            // cells chosen below.
            var contentPresenter = this.FindTemplateElementByName<ContentPresenter>("presenter");

            if (defaultHeader)
            {
                _mainGrid.Children.Add(headerBoxView, 0, 0);
                Grid.SetColumnSpan(headerBoxView, 3);
                Grid.SetRowSpan(headerBoxView, 2);

                AddHeader();

                _mainGrid.Children.Add(contentPresenter, 0, 2);
                Grid.SetColumnSpan(contentPresenter, 3);
                
            }
            else
            {
                _mainGrid.Children.Add(contentPresenter, 0, 1);
                Grid.SetColumnSpan(contentPresenter, 3);
                Grid.SetRowSpan(contentPresenter, 2);

                _mainGrid.Children.Add(headerBoxView, 0, 0);
                Grid.SetColumnSpan(headerBoxView, 3);
            }
            //Footer added here
            AddTabMenu();
        }

        private void AddHeader()
        {
            // An empty nav-item list collapses rows 0 and 1 and skips all header items. A null
            // list does not, and header building continues.
            if (MainNavTemplate.GetNavItems() != null &&
                MainNavTemplate.GetNavItems().Count == 0)
            {
                _mainGrid.RowDefinitions[0].Height = new GridLength(0);
                _mainGrid.RowDefinitions[1].Height = new GridLength(0);
                return;
            }

            var left = MainNavTemplate.GetLeftHeaderItem();
            if (left != null)
            {
                left.VerticalOptions = LayoutOptions.FillAndExpand;
                // Exact type checks, so subclasses of these views keep the fill sizing. Text
                // buttons are centred with a 44-point minimum; icon-only buttons get a fixed 56 by
                // 56 box.
                if (left.GetType() == typeof(HeaderItemNavigationView))
                {
                    if (!string.IsNullOrEmpty((left as HeaderItemNavigationView).ButtonText))
                    {
                        left.VerticalOptions = LayoutOptions.Center;
                        left.HorizontalOptions = LayoutOptions.Start;
                        left.MinimumWidthRequest = 44;
                        left.MinimumHeightRequest = 44; 
                    }
                    else
                    {
                        left.HorizontalOptions = LayoutOptions.Start;
                        left.WidthRequest = 56;
                        left.HeightRequest = 56;
                    }
                }else if (left.GetType() == typeof(Button))
                {
                    if (!string.IsNullOrEmpty((left as Button).Text))
                    {
                        left.VerticalOptions = LayoutOptions.Center;
                        left.HorizontalOptions = LayoutOptions.Start;
                        left.MinimumWidthRequest = 44;
                        left.MinimumHeightRequest = 44;
                    }
                    else
                    {
                        left.HorizontalOptions = LayoutOptions.Start;
                        left.WidthRequest = 56;
                        left.HeightRequest = 56;
                    }
                }
                // Column 0, header row 1.
                _mainGrid.Children.Add(left, 0, 1, 1, 2);

                // Order matters because every iPad name also contains "iPad". Specific models come
                // first and plain "iPad" is the catch-all. For example, "iPad Pro (12.9-inch)"
                // gets a 195 right margin, pulling the left item away from the centre.
                if (_deviceInfo.ModelName.Contains("iPad Air"))
                {
                    left.Margin = new Thickness(0, 0, 130, 0);
                }
                else if (_deviceInfo.ModelName.Contains("iPad Pro (10.5-inch)"))
                {
                    left.Margin = new Thickness(0, 0, 140, 0);
                }
                else if (_deviceInfo.ModelName.Contains("iPad Pro (12.9-inch)"))
                {
                    left.Margin = new Thickness(0, 0, 195, 0);
                }
                else if (_deviceInfo.ModelName.Contains("iPad Pro (9.7-inch)"))
                {
                    left.Margin = new Thickness(0, 0, 135, 0);
                }
                else if (_deviceInfo.ModelName.Contains("iPad Mini"))
                {
                    left.Margin = new Thickness(0, 0, 115, 0);
                }
                else if (_deviceInfo.ModelName.Contains("iPad"))
                {
                    left.Margin = new Thickness(0, 0, 135, 0);
                }
            }

            // Middle column of the header row, with 4 points of vertical margin.
            var mid = MainNavTemplate.GetMidHeaderItem();
            if (mid != null) 
            {
                mid.VerticalOptions = LayoutOptions.CenterAndExpand;
                mid.Margin = new Thickness(0,4,0,4);
                _mainGrid.Children.Add(mid, 1, 2, 1, 2); 
            }

            // Mirrors the left item: End alignment, column 2, and iPad margins on the left side
            // instead of the right.
            var right = MainNavTemplate.GetRightHeaderItem();

            if (right != null) 
            {
                right.VerticalOptions = LayoutOptions.FillAndExpand;
                if (right.GetType() == typeof(HeaderItemNavigationView))
                {
                    if (!string.IsNullOrEmpty((right as HeaderItemNavigationView).ButtonText))
                    {
                        right.VerticalOptions = LayoutOptions.Center;
                        right.HorizontalOptions = LayoutOptions.End;
                        right.MinimumWidthRequest = 44;
                        right.MinimumHeightRequest = 44;
                    }
                    else
                    {
                        right.HorizontalOptions = LayoutOptions.End;
                        right.WidthRequest = 56;
                        right.HeightRequest = 56;
                    }
                }else if (right.GetType() == typeof(Button))
                {
                    if (!string.IsNullOrEmpty((right as Button).Text))
                    {
                        right.VerticalOptions = LayoutOptions.Center;
                        right.HorizontalOptions = LayoutOptions.End;
                        right.MinimumWidthRequest = 44;
                        right.MinimumHeightRequest = 44;
                    }
                    else
                    {
                        right.HorizontalOptions = LayoutOptions.End;
                        right.WidthRequest = 56;
                        right.HeightRequest = 56;
                    }
                }
                _mainGrid.Children.Add(right, 2, 3, 1, 2);

                if (_deviceInfo.ModelName.Contains("iPad Air"))
                {
                    right.Margin = new Thickness(130, 0, 0, 0);
                }
                else if (_deviceInfo.ModelName.Contains("iPad Pro (10.5-inch)"))
                {
                    right.Margin = new Thickness(140, 0, 0, 0);
                }
                else if (_deviceInfo.ModelName.Contains("iPad Pro (12.9-inch)"))
                {
                    right.Margin = new Thickness(195, 0, 0, 0);
                }
                else if (_deviceInfo.ModelName.Contains("iPad Pro (9.7-inch)"))
                {
                    right.Margin = new Thickness(135, 0, 0, 0);
                }
                else if (_deviceInfo.ModelName.Contains("iPad Mini"))
                {
                    right.Margin = new Thickness(115, 0, 0, 0);
                }
                else if (_deviceInfo.ModelName.Contains("iPad"))
                {
                    right.Margin = new Thickness(135, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// An empty tab-item list collapses row 3 entirely. When the list is null, or the built
        /// view list is null or empty, no menu is added but the row keeps its height.
        /// </summary>
        private void AddTabMenu()
        {
            if (MainNavTemplate.GetTabItems() != null && MainNavTemplate.GetTabItems().Count == 0)
            {
                _mainGrid.RowDefinitions[3].Height = new GridLength(0);
                return;
            }

            var tabItemViewList = MainNavTemplate.GetTabItemViewList();
            if (tabItemViewList != null && tabItemViewList.Count > 0)
            {
                // Spans all three columns of row 3 and receives the device info for its own
                // sizing.
                var tabMenuContentView = new TabMenuView(tabItemViewList, _deviceInfo);
                tabMenuContentView.VerticalOptions = LayoutOptions.Center;
                _mainGrid.Children.Add(tabMenuContentView, 0, 3, 3, 4);
            }
        }
    }
}
