/*
 * Prism module that registers the incentive pages and their view models for navigation, then sets
 * the culture of the generated resource strings from the device once it is initialized. If the
 * multilingual plugin has no implementation on the current platform, it falls back to English.
 */
using System;
using ALNOVEX.Incentive.Mobile.Module.Views;
using ALNOVEX.MobileTemplate.Templates.MainNavigation;
using Prism.Ioc;
using Prism.Modularity;
using ALNOVEX.Incentive.Mobile.Module.ViewModels;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Plugin.Multilingual;
using ALNOVEX.Incentive.Mobile.Module.Services;
using ALNOVEX.Incentive.Mobile.Module.Resources;

namespace ALNOVEX.Incentive.Mobile.Module
{
    public class MobileIncentiveModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<PlanSummaryPage, PlanSummaryPageViewModel>();
            containerRegistry.RegisterForNavigation<RewardPage, RewardPageViewModel>();
            containerRegistry.RegisterForNavigation<IncentivePlaceHolder, IncentivePlaceHolderViewModel>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            try
            {
                AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            }
            catch (NotImplementedException ex)
            {
                // Only NotImplementedException is caught here. Any other exception from the plugin
                // propagates out of module initialization.
                AppResources.Culture = new System.Globalization.CultureInfo("en");
            }
        }

    }
}
