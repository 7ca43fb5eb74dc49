/*
 * Sets the culture of the localized resource strings when the module initializes, using the device
 * culture and falling back to English when the multilingual plugin throws NotImplementedException.
 */
using Prism.Ioc;
using Prism.Modularity;
using System;
using Plugin.Multilingual;

namespace ALNOVEX.Mobile.SessionTracker
{
    public partial class SessionTracker: IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            try
            {
                Resources.AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;

            }
            catch (NotImplementedException)
            {
                Resources.AppResources.Culture = new System.Globalization.CultureInfo("en");
            }
        }
    }
}
