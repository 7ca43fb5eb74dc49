/*
 * Prism module for session tracking. Prism calls RegisterTypes first, which adds the module's
 * pages and singleton services to the container. It then calls OnInitialized, which sets the
 * culture used by the resource strings.
 */
using System.Globalization;
using Prism.Ioc;
using Prism.Modularity;
using ALNOVEX.Mobile.SessionTracking.Services.Views;
using ALNOVEX.Mobile.SessionTracking.Services.Helpers;
using ALNOVEX.Mobile.SessionTracking.Services.Services;
using System;
using ALNOVEX.Mobile.SessionTracking.Services.Resources;
using Plugin.Multilingual;

namespace ALNOVEX.Mobile.SessionTracking.Services
{
    public class SessionTrackingServices : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Falls back to English only when the plugin throws NotImplementedException; any other
            // exception propagates out of module initialization.
            try
            {
                AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            }
            catch (NotImplementedException)
            {
                AppResources.Culture = new CultureInfo("en");
            }
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<ViewA>();
            containerRegistry.RegisterForNavigation<CustomPage>();
            containerRegistry.RegisterForNavigation<CustomNavigationPage>();
            // The singleton registration makes one FileLoggerFactory per container. Its
            // constructor, which replaces the process-wide NLog configuration, therefore runs at
            // most once.
            containerRegistry.RegisterSingleton<IFileLoggerFactory, FileLoggerFactory>();
            containerRegistry.RegisterSingleton<IFileLoggerService, FileLoggerService>();
            containerRegistry.RegisterSingleton<IAnalyticsService, AnalyticsService>();
        }
    }
}
