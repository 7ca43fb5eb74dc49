/*
 * Code-behind for a XAML page that only loads its compiled markup; the class is excluded from code
 * coverage.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Mobile.CustomerService.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerServicePage : ContentPage
    {
        public CustomerServicePage()
        {
            InitializeComponent();
        }
    }
}
