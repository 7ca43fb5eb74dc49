/*
 * Sets the culture for the module's localized resources when Prism initializes the module. It uses
 * the device culture reported by the multilingual plugin. If the plugin throws
 * NotImplementedException, it falls back to the neutral English culture.
 */
using System.Security.Cryptography.X509Certificates;
using ALNOVEX.LogoModule.Services.Interfaces;
using ALNOVEX.Mobile.Common;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.FitApp.OnBoarding.Helpers;
using ALNOVEX.Mobile.FitApp.OnBoarding.Resources;
using ALNOVEX.Mobile.FitApp.OnBoarding.ViewModels;
using ALNOVEX.Mobile.FitApp.OnBoarding.Views;
using ALNOVEX.Mobile.SessionTracking.Utilities.Services.Interfaces;
using Plugin.Multilingual;
using Prism.AppModel;
using Prism.Commands;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation;
using Prism.Services;
using System;
using System.ComponentModel.Design;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.FitApp.OnBoarding
{
    public partial class OnBoarding : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            try
            {
                AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            }
            catch(NotImplementedException)
            {
                // Only NotImplementedException is caught here, so any other exception from the
                // plugin still propagates out of OnInitialized.
                AppResources.Culture =  new CultureInfo("en");
            }
        }
    }
}
