/*
 * An empty view model that adds nothing to its BaseViewModel base.
 */
using ALNOVEX.Mobile.NetworkSearch.Core.Infrastructure;
using MvvmHelpers;

namespace ALNOVEX.Mobile.NetworkSearch.Components.ViewModels
{
    public class TestComponentViewModel : BaseViewModel
    {
        public TestComponentViewModel()
        {
            
        }
    }
}
