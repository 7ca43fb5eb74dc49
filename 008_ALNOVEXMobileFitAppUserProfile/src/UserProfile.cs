/*
 * Prism module startup that points the module's localized resources at the device culture, falling
 * back to English when the platform cannot report one.
 */
using System.Globalization;
using Plugin.Multilingual;
using ALNOVEX.Mobile.FitApp.UserProfile.Resources;
using Prism.Ioc;
using Prism.Modularity;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.FitApp.UserProfile
{
    public partial class UserProfile : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            try
            {
                AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            }
            catch (System.NotImplementedException)
            {
                // Platforms without a multilingual implementation throw NotImplementedException,
                // so neutral English keeps resource lookups working.
                AppResources.Culture = new CultureInfo("en");
            }
        }
    }
}
