/*
 * Registers the user agreement requirement with the user action requirement service, then sets the
 * resource culture to the device culture, falling back to English when the multilingual plugin
 * throws NotImplementedException.
 */
using System;
using ALNOVEX.Mobile.CustomerService.Resources;
using Plugin.Multilingual;
using Prism.Ioc;
using Prism.Modularity;

namespace ALNOVEX.Mobile.CustomerService
{
    /// <summary>
    ///     Xamarin Forms module class.
    /// </summary>
    public partial class CustomerServiceModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            containerProvider.Resolve<Common.Services.Services.Interfaces.IUserActionRequirementService>().AddRequirement(containerProvider.Resolve<Services.UserAgreementRequirement>());
            // Only NotImplementedException falls back to English; any other exception from the
            // culture lookup propagates out of OnInitialized, after the requirement is already
            // registered.
            try
            {
                //Setting default culture
                AppResources.Culture = CrossMultilingual.Current.DeviceCultureInfo;
            }
            catch (NotImplementedException)
            {
                //Setting default culture
                AppResources.Culture = new System.Globalization.CultureInfo("en");
            }
        }
    }
}
