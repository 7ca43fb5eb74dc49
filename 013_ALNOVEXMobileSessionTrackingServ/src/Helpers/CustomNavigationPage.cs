/*
 * Navigation page subclass that adds static helpers to read or write the inherited bar background
 * color on any bindable object, and constructors with or without a root page.
 */
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracking.Services.Helpers
{
    public class CustomNavigationPage : NavigationPage
    {
	    public static Color GetBarBackgroundColor(BindableObject view)
	    {
		    return (Color)view.GetValue(BarBackgroundColorProperty);
	    }

	    public static void SetBarBackgroundColor(BindableObject view, Color value)
	    {
		    view.SetValue(BarBackgroundColorProperty, value);
	    }
        public CustomNavigationPage() { }
        public CustomNavigationPage(Page page) : base(page) { }
    }
}
