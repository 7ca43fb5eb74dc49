/*
 * Picks a My Information logo file name from the stored BENEFIT_NAME value. Each of three known
 * benefit values maps to its own SVG. An absent key or any other value gives an empty string. The
 * check uses object Equals, so only a stored string with exactly matching case matches.
 */
using ALNOVEX.LogoModule.Services.Interfaces;
using Prism.AppModel;
using System;

namespace ALNOVEX.Mobile.FitApp.UserProfile.Services
{
    public class UserProfileProductLogoService : IProductLogoService
    {
        private readonly IApplicationStore _applicationStore;
        public UserProfileProductLogoService(IApplicationStore applicationStore)
        {
            _applicationStore = applicationStore;
        }

        public string GetProductLogo()
        {
            if (_applicationStore.Properties.ContainsKey("BENEFIT_NAME"))
            {
                if (_applicationStore.Properties["BENEFIT_NAME"].Equals("HasExerciseRewards"))
                {
                    return "erplogomyinformation.svg";
                }
                else if (_applicationStore.Properties["BENEFIT_NAME"].Equals("HasActiveAndFit"))
                {
                    return "aflogomyinformation.svg";
                }
                else if (_applicationStore.Properties["BENEFIT_NAME"].Equals("HasSilverAndFit"))
                {
                    return "sflogomyinformation.svg";
                }
            }
            return string.Empty;
        }

        public void SetProductLogo(string logoName)
        {
        }
    }
}
