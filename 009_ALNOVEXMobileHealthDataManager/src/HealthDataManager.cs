/*
 * When Prism initializes the module, it sets the resource culture to the device culture, or to
 * English if the platform doesn't implement the lookup.
 */
using ALNOVEX.Mobile.HealthDataManager.Resources;
using Plugin.Multilingual;
using Prism.Ioc;
using Prism.Modularity;

namespace ALNOVEX.Mobile.HealthDataManager
{
    public partial class HealthDataManager : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            try
            {
                AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            }
            catch (System.NotImplementedException)
            {
                // Only NotImplementedException is caught here; other exceptions propagate.
                AppResources.Culture = new System.Globalization.CultureInfo("en");
            }
        }
    }
}
