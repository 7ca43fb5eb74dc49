/*
 * Prism module that registers the search components' services as container singletons and, once
 * loaded, sets the resource culture to the device culture, falling back to English when the plugin
 * cannot supply one.
 */
using System;
using System.Globalization;

using ALNOVEX.Mobile.NetworkSearch.Components.Models.LocationSearchBox;
using ALNOVEX.Mobile.NetworkSearch.Components.Resources;
using ALNOVEX.Mobile.NetworkSearch.Components.Views;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Geocoder;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.Google.Places;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.HttpService;
using ALNOVEX.Mobile.NetworkSearch.Core.Services.NetworkSearchApi;

using Plugin.Multilingual;

using Prism.Ioc;
using Prism.Modularity;

namespace ALNOVEX.Mobile.NetworkSearch.Components
{
    /// <summary>
    /// Components module.
    /// </summary>
    public class Components : IModule
    {
        /// <inheritdoc/>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Only NotImplementedException is caught; any other exception from the plugin
            // propagates out of OnInitialized.
            try
            {
                AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            }
            catch (NotImplementedException)
            {
                // Neutral English culture, so resource lookups use English strings.
                AppResources.Culture = new CultureInfo("en");
            }
        }

        /// <inheritdoc/>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Singleton registration means every resolve of one of these interfaces returns the
            // same shared instance for the container's lifetime.
            containerRegistry.RegisterSingleton<IHttpService, HttpService>();
            containerRegistry.RegisterSingleton<IGeocoderService, GeocoderService>();
            containerRegistry.RegisterSingleton<IPlacesService, PlacesService>();
            containerRegistry.RegisterSingleton<ILocationSearchBox, LocationSearchBox>();
            containerRegistry.RegisterSingleton<INetworkSearchApi, NetworkSearchApi>();
        }
    }
}
