/*
 * Code-behind for a XAML page, excluded from code coverage measurement.
 */
using System.Diagnostics.CodeAnalysis;

namespace ALNOVEX.Mobile.CustomerService.Views
{
    [ExcludeFromCodeCoverage]
    public partial class TermsPubSubPage
    {
        public TermsPubSubPage()
        {
            // Builds the controls declared in this page's XAML markup.
            InitializeComponent();
        }
    }
}
