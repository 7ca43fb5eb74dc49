/*
 * Prism module that, once initialized, sets the culture for AppResources strings to the device
 * culture from CrossMultilingual, falling back to English when the platform throws
 * NotImplementedException; it registers no types.
 */
using Prism.Ioc;
using Prism.Modularity;
using ResourceLibrary.FeaturedList.Resources;
using System.Globalization;
using Plugin.Multilingual;
using System;

namespace ResourceLibrary.FeaturedList
{
    public class ResourceLibraryModulet : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            try
            {
                AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            }
            catch (NotImplementedException)
            {
                // Neutral "en" culture, used when the platform has no device culture lookup.
                AppResources.Culture = new CultureInfo("en");
            }
        }
    }
}
