/*
 * Code-behind for a page that only loads its XAML.
 */
using Xamarin.Forms;

namespace ResourceLibrary.FeaturedList.Views
{
    public partial class ViewA : ContentPage
    {
        public ViewA()
        {
            InitializeComponent();
        }
    }
}
