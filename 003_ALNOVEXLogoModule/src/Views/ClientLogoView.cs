/*
 * Content view built from compiled XAML that takes a bindable boolean, false by default and bound
 * one-way; its change handler copies each new value into one static field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.LogoModule.Views {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ClientLogoView : ContentView {

	    public ClientLogoView()
		{
			InitializeComponent();
		}

		public bool UseDarkLogo {
			get { return (bool)GetValue(UseDarkLogoProperty); }
		}

		public static readonly BindableProperty UseDarkLogoProperty =
			BindableProperty.Create (nameof(UseDarkLogo), typeof(bool), typeof(ClientLogoView),false,defaultBindingMode:BindingMode.OneWay,propertyChanged:HandlerIsDarkerLogoPropertyChanged);
		private static bool _useDarkLogo;

		private static void HandlerIsDarkerLogoPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
			var view = (ClientLogoView)bindable;
			// Static, so the latest change from any instance overwrites the value for all of them.
			_useDarkLogo = (bool)newValue;
		}
	}
}
