/*
 * Builds a page header that places optional left, middle and right views into a grid taken from
 * its control template. It adds fixed row heights on devices that report a notch. The
 * parameterless constructor resolves its services through DependencyService and passes them to the
 * main constructor. After InitializeComponent the grid is looked up by name, and AddViews puts the
 * views into row 1, columns 0 to 2. It then sets alignment and margins by view type and iPad model
 * name.
 */
using System;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.MobileTemplate.Helpers;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.MobileTemplate.Templates.PageHeader
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GlobalPageNavigationHeader : ContentView
    {
        private IEventAggregator _eventAggregator;
        private IDeviceInfoService _deviceInfoService;
        private Grid _mainGrid { get; }

        public GlobalPageNavigationHeader() : this(DependencyService.Resolve<IEventAggregator>(), DependencyService.Resolve<IDeviceInfoService>())
        {
        }

        public GlobalPageNavigationHeader(IEventAggregator eventAggregator, IDeviceInfoService deviceInfoService)
        {
            _eventAggregator = eventAggregator;
            _deviceInfoService = deviceInfoService;

            InitializeComponent();
            // Must follow InitializeComponent, which creates the template elements this lookup
            // searches.
            _mainGrid = ViewHelper.FindTemplateElementByName<Grid>(this, "PageHeaderNavigationTemplateGrid");
            if (deviceInfoService.GetDeviceInfo().HasNotch())
            {
                // The grid needs at least four row definitions. Rows 0 and 1 become 44 units high
                // and row 3 becomes 15.
                _mainGrid.RowDefinitions[0].Height = new GridLength(44);
                _mainGrid.RowDefinitions[1].Height = new GridLength(44);
                _mainGrid.RowDefinitions[3].Height = new GridLength(15);
            }
        }

        public void AddViews(View leftView, View midView, View rightView)
        {
            var deviceInfo = _deviceInfoService.GetDeviceInfo();
            if (leftView != null)
            {
                // The arguments are left, right, top and bottom, so the view fills column 0 of row
                // 1 only.
                _mainGrid.Children.Add(leftView, 0, 1, 1, 2);
                // This is an exact type test, so a subclass of Button keeps its default alignment
                // and margin.
                if (leftView.GetType() == typeof(Button))
                {
                    leftView.VerticalOptions = LayoutOptions.Center;
                    leftView.HorizontalOptions = LayoutOptions.Start;
                    leftView.Margin = new Thickness(16, 0, 0, 0);
                }
            }
            if (midView != null)
            {
                midView.HorizontalOptions = LayoutOptions.Center;
                midView.VerticalOptions = LayoutOptions.Center;
                _mainGrid.Children.Add(midView, 1, 2, 1, 2);
            }
            if (rightView != null)
            {
                // Stays true unless the view is a Button with text. Only then is the iPad-specific
                // margin below skipped.
                bool isSkip = true; 
                _mainGrid.Children.Add(rightView, 2, 3, 1, 2);
                rightView.VerticalOptions = LayoutOptions.FillAndExpand;
                rightView.Margin = new Thickness(36, 0, 0, 0);
                if (rightView.GetType() == typeof(Button) && !string.IsNullOrEmpty((rightView as Button).Text))
                {
                    rightView.VerticalOptions = LayoutOptions.Center;
                    rightView.HorizontalOptions = LayoutOptions.End;
                    rightView.Margin = new Thickness(0, 0, 16, 0);
                    isSkip = false;
                }
                if (isSkip) {
                    // Checks go from specific models to the general "iPad" fallback, because every
                    // specific name also contains "iPad". A non-iPad model keeps the 36-unit left
                    // margin set above. Contains is case-sensitive.
                    if (deviceInfo.ModelName.Contains("iPad Air"))
                    {
                        rightView.Margin = new Thickness(130, 0, 0, 0);
                    }
                    else if(deviceInfo.ModelName.Contains("iPad Pro (10.5-inch)"))
                    {
                        rightView.Margin = new Thickness(140, 0, 0, 0);
                    }
                    else if (deviceInfo.ModelName.Contains("iPad Pro (12.9-inch)"))
                    {
                        rightView.Margin = new Thickness(195, 0, 0, 0);
                    }
                    else if (deviceInfo.ModelName.Contains("iPad Pro (9.7-inch)"))
                    {
                        rightView.Margin = new Thickness(135, 0, 0, 0);
                    }
                    else if (deviceInfo.ModelName.Contains("iPad Mini"))
                    {
                        rightView.Margin = new Thickness(115, 0, 0, 0);
                    }
                    //預設
                    else if (deviceInfo.ModelName.Contains("iPad"))
                    {
                        rightView.Margin = new Thickness(135, 0, 0, 0);
                    }
                }
            }
        }
            
    }
}
