/*
 * Bundles the resources, navigation keys, service switches and custom text service into one
 * configuration object whose four members are all settable.
 */
using ALNOVEX.MobileIdentity.Services.Interfaces;

namespace ALNOVEX.MobileIdentity.Models.Configuration
{
    public interface IIdentityModuleConfig
    {
        IIdentityModuleAppResources MobileIdentityAppResources { get; set; }

        IIdentityModuleNavigationKeyBag IdentityModuleNavigationKeyBag { get; set; }

        IIdentityModuleServiceControl IdentityModuleServiceControl { get; set; }

        ICustomTextService CustomTextService { get; set; }
    }
}
