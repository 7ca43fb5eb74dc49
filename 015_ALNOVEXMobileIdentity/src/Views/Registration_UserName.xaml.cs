/*
 * Code-behind of the username registration page; it only loads its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.MobileIdentity.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Registration_UserName : ContentPage
    {
        public Registration_UserName()
        {
            InitializeComponent();
        }
    }
}
