/*
 * Contract for the logo service: asynchronous lookups of the client logo URL and product-logo
 * visibility, plus getters and setters for cached image sources, the dark-or-white choice, and
 * resets that force a refetch.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALNOVEX.LogoModule.Services.Interfaces
{
    public interface IImageService
    {
        Task<string> GetClientLogoURLAsync(bool useDarkLogo);

        Task<bool> GetProductLogoVisibilityAsync();

        string GetProductLogo();

        void SetClientLogoImageSource(ImageSource imageSource);

        void SetProductLogoImageSource(ImageSource imageSource);

        ImageSource GetClientLogoImageSource();

        ImageSource GetProductLogoImageSource();

        bool IsProductLogoVisible();

        void ClearAllCachedLogoImage();

        void ResetLazyTask();

        bool UseDarkLogo();

        void ToUseDarkLogo();

        void ToUseWhiteLogo();
    }
}
