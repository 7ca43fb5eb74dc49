/*
 * Builds an SVG logo file name from a benefit code held in the application store's properties and
 * a hasOnboarding value in property storage. The benefit picks a short prefix, and the storage and
 * title-bar settings pick the suffix.
 */
using Prism.AppModel;
using Prism.Ioc;
using ALNOVEX.LogoModule.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories;

namespace ALNOVEX.Shell.Services
{
    internal class ProductLogoService : IProductLogoService
    {
        private readonly IApplicationStore _applicationStore;
        private readonly IPropertyStorageRepository _propertyStorageRepository;
        public ProductLogoService(IApplicationStore applicationStore, IPropertyStorageRepository propertyStorageRepository)
        {
            _applicationStore = applicationStore;
            _propertyStorageRepository = propertyStorageRepository;
        }

        public string GetProductLogo()
        {
            var benefitName = "";

            if (_applicationStore.Properties.ContainsKey("BENEFIT_NAME"))
            {
                // Any other value, or a missing key, leaves benefitName empty, so the method
                // returns an empty string.
                switch (_applicationStore.Properties["BENEFIT_NAME"] as string)
                {
                    case "HasActiveAndFit":
                        benefitName = "af";
                        break;
                    case "HasSilverAndFit":
                        benefitName = "sf";
                        break;
                    case "HasHealthyRoads":
                        benefitName = "hyr";
                        break;
                }
            }

            // A null or empty stored value gives "onboarding"; any other value gives
            // "myinformation".
            var HasOnboarding = string.IsNullOrEmpty(_propertyStorageRepository.Get("hasOnboarding").Value)
                    ? "onboarding"
                    : "myinformation";

            // Only "sf" and "af" switch to the title-bar logo; for example, HasSilverAndFit with
            // TitleBarLogoVisible yields "sflogotitlebar.svg", while "hyr" keeps its onboarding or
            // myinformation suffix.
            if (_applicationStore.Properties["TITLE_BAR_LOGO"].ToString() == @"TitleBarLogoVisible" && (benefitName == "sf" || benefitName == "af"))
            {
                HasOnboarding = @"titlebar";
            }

            if (!string.IsNullOrEmpty(benefitName))
            {
                return $"{benefitName}logo{HasOnboarding}.svg";
            }

            return string.Empty;
        }

        public void SetProductLogo(string logoName)
        {

        }
    }
}
