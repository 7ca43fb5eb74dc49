/*
 * Registers the resource library's pages for Prism navigation. Once the module is initialized, it
 * points the library's string resources at the device culture.
 */
using System;
using System.Globalization;
using ALNOVEX.DORREZO.ResourceLibrary.Resources;
using ALNOVEX.DORREZO.ResourceLibrary.ViewModels;
using ALNOVEX.DORREZO.ResourceLibrary.Views;
using Plugin.Multilingual;
using Prism.Ioc;
using Prism.Modularity;

namespace ALNOVEX.DORREZO.ResourceLibrary
{
    /// <summary>
    /// Registers the resource library and digital workouts pages; the culture part is that of
    /// 021's ResourceLibraryModulet.
    /// </summary>
    public class ResourceLibraryModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The three landing pages (plain, with footer, digital workouts) share one view model
            // type, so the page name chosen at navigation decides the layout.
            containerRegistry.RegisterForNavigation<ResourceLibraryLandingPage, ResourceLibraryLandingPageViewModel>();
            containerRegistry.RegisterForNavigation<ResourceLibraryLandingPageWithFooter, ResourceLibraryLandingPageViewModel>();
            containerRegistry.RegisterForNavigation<DigitalWorkoutsLandingPage, ResourceLibraryLandingPageViewModel>();
            containerRegistry.RegisterForNavigation<ResourcePage, ResourcePageViewModel>();
            containerRegistry.RegisterForNavigation<PdfPage, PdfPageViewModel>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            try
            {
                // Where the plugin has no platform implementation it throws
                // NotImplementedException, and the catch falls back to English so lookups still
                // have a culture.
                AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            }
            catch (NotImplementedException)
            {
                AppResources.Culture = new CultureInfo("en");
            }
        }
    }
}
