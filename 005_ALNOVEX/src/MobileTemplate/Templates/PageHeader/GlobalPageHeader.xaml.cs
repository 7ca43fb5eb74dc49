/*
 * Builds a page header from a three-column templated Grid, resizing its rows and sizing
 * caller-supplied views to suit the current device. Every constructor ends in the one taking
 * DeviceInfo, which stores it, loads the XAML, finds the grid named "PageHeaderTemplateGrid" and
 * adjusts row heights for notched devices and Android. AddViews is called after construction to
 * place optional left, middle and right views in row 1, columns 0, 1 and 2. It sizes each side
 * view by its exact type and whether it shows text, and gives a default-sized side view an inner
 * margin chosen from the device model name.
 */
using ALNOVEX.Mobile.Common.Services.Models.DeviceInfoService;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileTemplate.CustomViews.MainNavTemplate.Header;
using ALNOVEX.MobileTemplate.Helpers;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.MobileTemplate.Templates.PageHeader
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GlobalPageHeader : ContentView
    {
        /// <summary>
        /// Assigned once in the constructor; AddViews adds every view to this grid's Children, so
        /// it must be set before AddViews runs.
        /// </summary>
        Grid _mainGrid { get; }

        /// <summary>
        /// Kept so AddViews can read ModelName when choosing iPad margins.
        /// </summary>
        DeviceInfo DeviceInfo { get; }

        public GlobalPageHeader(DeviceInfo deviceInfo)
        {
            DeviceInfo = deviceInfo;

            InitializeComponent();

            // Comes after InitializeComponent, which loads the XAML this lookup searches.
            _mainGrid = ViewHelper.FindTemplateElementByName<Grid>(this, "PageHeaderTemplateGrid");

            // On a notched device rows 0 and 1 become 44 units tall and row 3 becomes 15; row 2
            // keeps its XAML height, and the grid needs at least four rows.
            if (deviceInfo.HasNotch())
            {
                _mainGrid.RowDefinitions[0].Height = new GridLength(44, GridUnitType.Absolute);
                _mainGrid.RowDefinitions[1].Height = new GridLength(44, GridUnitType.Absolute);
                _mainGrid.RowDefinitions[3].Height = new GridLength(15, GridUnitType.Absolute);
            }

            // Runs after the notch branch, so on Android row 0 ends at height 0 even if HasNotch
            // had set it to 44.
            if (Device.RuntimePlatform == Device.Android)
            {
                _mainGrid.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Absolute);
            }
        }

        /// <summary>
        /// Resolves DeviceInfo from the injected service and hands it to the main constructor.
        /// </summary>
        public GlobalPageHeader(IEventAggregator eventAggregator, IDeviceInfoService deviceInfoService) : this(deviceInfoService.GetDeviceInfo()) { }
        /// <summary>
        /// Resolves the global IDeviceInfoService instance through DependencyService so the header
        /// can be built without arguments.
        /// </summary>
        public GlobalPageHeader() : this(DependencyService.Resolve<IDeviceInfoService>(DependencyFetchTarget.GlobalInstance).GetDeviceInfo()) { }

        /// <summary>
        /// A null view is skipped. Views are added without removing earlier children, so calling
        /// this twice stacks views in the same cells.
        /// </summary>
        public void AddViews(View leftView, View midView, View rightView)
        {
            if (leftView != null)
            {
                // Column 0 to 1 and row 1 to 2, so the view fills the single cell at column 0, row
                // 1.
                _mainGrid.Children.Add(leftView, 0, 1, 1, 2);
                leftView.VerticalOptions = LayoutOptions.FillAndExpand;

                // Stays true unless the view is a HeaderItemNavigationView or Button with
                // non-empty text; only those skip the iPad margin below.
                var CheckDevice = true;
                // Added minimum height and widtgh request fo the gloal page header icons
                if (leftView.GetType() == typeof(HeaderItemNavigationView))
                {
                    // The type test is exact, so a subclass matches neither branch, keeps
                    // FillAndExpand and still gets the iPad margin.
                    if (!string.IsNullOrEmpty((leftView as HeaderItemNavigationView).ButtonText))
                    {
                        leftView.VerticalOptions = LayoutOptions.Center;
                        leftView.HorizontalOptions = LayoutOptions.Start;
                        leftView.MinimumWidthRequest = 44;
                        leftView.MinimumHeightRequest = 44;
                        CheckDevice = false;
                    }
                    else
                    {
                        leftView.HorizontalOptions = LayoutOptions.Start;
                        leftView.WidthRequest = 56;
                        leftView.HeightRequest = 56;
                    }
                }
                else if (leftView.GetType() == typeof(Button))
                {
                    if (!string.IsNullOrEmpty((leftView as Button).Text))
                    {
                        leftView.VerticalOptions = LayoutOptions.Center;
                        leftView.HorizontalOptions = LayoutOptions.Start;
                        // On Android the 88-unit width is only a minimum; on other platforms it is
                        // a fixed WidthRequest.
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            leftView.MinimumWidthRequest = 88;
                        }
                        else
                        {
                            leftView.WidthRequest = 88;
                        }
                        leftView.MinimumHeightRequest = 44;
                        CheckDevice = false;
                    }
                    else
                    {
                        // An empty-text Button gets the same fixed 56 by 56 size as an empty-text
                        // HeaderItemNavigationView.
                        leftView.HorizontalOptions = LayoutOptions.Start;
                        leftView.WidthRequest = 56;
                        leftView.HeightRequest = 56;
                    }
                }
                // Specific model phrases are tested before the bare "iPad" check, because "iPad"
                // is contained in every earlier phrase and would otherwise win. For example, a
                // name containing "iPad Mini" gets a right margin of 115, while an iPad name
                // matching no earlier phrase gets 135.
                if (CheckDevice)
                {
                    if (DeviceInfo.ModelName.Contains("iPad Air"))
                    {
                        leftView.Margin = new Thickness(0, 0, 130, 0);
                    }
                    else if (DeviceInfo.ModelName.Contains("iPad Pro (10.5-inch)"))
                    {
                        leftView.Margin = new Thickness(0, 0, 140, 0);
                    }
                    else if (DeviceInfo.ModelName.Contains("iPad Pro (12.9-inch)"))
                    {
                        leftView.Margin = new Thickness(0, 0, 195, 0);
                    }
                    else if (DeviceInfo.ModelName.Contains("iPad Pro (9.7-inch)"))
                    {
                        leftView.Margin = new Thickness(0, 0, 135, 0);
                    }
                    else if (DeviceInfo.ModelName.Contains("iPad Mini"))
                    {
                        leftView.Margin = new Thickness(0, 0, 115, 0);
                    }
                    else if (DeviceInfo.ModelName.Contains("iPad"))
                    {
                        leftView.Margin = new Thickness(0, 0, 135, 0);
                    }
                }
            }

            if (midView != null)
            {
                // The middle view is always centred both ways, whatever its type.
                midView.HorizontalOptions = LayoutOptions.Center;
                midView.VerticalOptions = LayoutOptions.Center;
                // Placed in the single cell at column 1, row 1.
                _mainGrid.Children.Add(midView, 1, 2, 1, 2);
            }

            if (rightView != null)
            {
                var CheckDevice = true;

                // Placed in the single cell at column 2, row 1.
                _mainGrid.Children.Add(rightView, 2, 3, 1, 2);
                rightView.VerticalOptions = LayoutOptions.FillAndExpand;

                // Mirrors the left-view rules, but aligns to End instead of Start.
                if (rightView.GetType() == typeof(HeaderItemNavigationView))
                {
                    if (!string.IsNullOrEmpty((rightView as HeaderItemNavigationView).ButtonText))
                    {
                        rightView.VerticalOptions = LayoutOptions.Center;
                        rightView.HorizontalOptions = LayoutOptions.End;
                        rightView.MinimumWidthRequest = 44;
                        rightView.MinimumHeightRequest = 44;
                        CheckDevice = false;
                    }
                    else
                    {
                        rightView.HorizontalOptions = LayoutOptions.End;
                        rightView.WidthRequest = 56;
                        rightView.HeightRequest = 56;
                    }
                }
                else if (rightView.GetType() == typeof(Button))
                {
                    if (!string.IsNullOrEmpty((rightView as Button).Text))
                    {
                        rightView.VerticalOptions = LayoutOptions.Center;
                        rightView.HorizontalOptions = LayoutOptions.End;
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            rightView.MinimumWidthRequest = 88;
                        }
                        else
                        {
                            rightView.WidthRequest = 88;
                        }
                        rightView.MinimumHeightRequest = 44;
                        CheckDevice = false;
                    }
                    else
                    {
                        rightView.HorizontalOptions = LayoutOptions.End;
                        rightView.WidthRequest = 56;
                        rightView.HeightRequest = 56;
                    }
                }
                // The same model values as the left view, applied as a left margin. Each return
                // leaves AddViews, which skips nothing because the right view is handled last.
                if (CheckDevice)
                {
                    if (DeviceInfo.ModelName.Contains("iPad Air"))
                    {
                        rightView.Margin = new Thickness(130, 0, 0, 0);
                        return;
                    }
                    if (DeviceInfo.ModelName.Contains("iPad Pro (10.5-inch)"))
                    {
                        rightView.Margin = new Thickness(140, 0, 0, 0);
                        return;
                    }
                    if (DeviceInfo.ModelName.Contains("iPad Pro (12.9-inch)"))
                    {
                        rightView.Margin = new Thickness(195, 0, 0, 0);
                        return;
                    }
                    if (DeviceInfo.ModelName.Contains("iPad Pro (9.7-inch)"))
                    {
                        rightView.Margin = new Thickness(135, 0, 0, 0);
                        return;
                    }
                    if (DeviceInfo.ModelName.Contains("iPad Mini"))
                    {
                        rightView.Margin = new Thickness(115, 0, 0, 0);
                        return;
                    }
                    if (DeviceInfo.ModelName.Contains("iPad"))
                    {
                        // No return is needed here, since this is the final statement of the
                        // method.
                        rightView.Margin = new Thickness(135, 0, 0, 0);
                    }
                }
            }
        }
    }
}
