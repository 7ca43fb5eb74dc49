/*
 * Content view whose layout comes entirely from its compiled XAML, which the constructor loads.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.LogoModule.Views {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ProductLogoView : ContentView {
		public ProductLogoView()
		{
			InitializeComponent();
		}
	}
}
