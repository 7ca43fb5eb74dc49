/*
 * Maps the benefit name kept in the application store's properties to the file name of an
 * onboarding logo SVG, for the logo module's product-logo lookup; a missing key gives an empty
 * string.
 */
using ALNOVEX.LogoModule.Services.Interfaces;
using Prism.AppModel;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.Services
{
    public class OnBoardingProductLogoService : IProductLogoService
    {
        private readonly IApplicationStore _applicationStore;
        public OnBoardingProductLogoService(IApplicationStore applicationStore)
        {
            _applicationStore = applicationStore;
        }

        public string GetProductLogo()
        {
            if (!_applicationStore.Properties.ContainsKey("BENEFIT_NAME"))
            {
                return string.Empty;
            }


            string benefitCode = string.Empty;
            // The as cast gives null for a non-string value, which falls to default like any
            // unknown name: "HasActiveAndFit" gives "aflogoonboarding.svg", an unknown name gives
            // "logoonboarding.svg".
            switch (_applicationStore.Properties["BENEFIT_NAME"] as string)
            {
                case "HasExerciseRewards":
                    benefitCode = "erp";
                    break;
                case "HasActiveAndFit":
                    benefitCode = "af";
                    break;
                case "HasSilverAndFit":
                    benefitCode = "sf";
                    break;
                default:
                    break;
            }

            return $"{benefitCode}logoonboarding.svg";
        }

        public void SetProductLogo(string logoName)
        {
            
        }
    }
}
