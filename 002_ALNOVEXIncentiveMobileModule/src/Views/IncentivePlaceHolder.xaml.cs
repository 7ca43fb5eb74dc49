/*
 * Code-behind for the placeholder page; the constructor only builds the XAML-defined layout.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALNOVEX.Incentive.Mobile.Module.Views
{
    [ExcludeFromCodeCoverage]
    public partial class IncentivePlaceHolder : ContentPage
    {
        public IncentivePlaceHolder()
        {
            InitializeComponent();
        }
    }
}
