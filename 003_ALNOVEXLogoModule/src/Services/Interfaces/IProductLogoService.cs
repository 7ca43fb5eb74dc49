/*
 * Holds the product logo name that the product view model loads as a file.
 */
namespace ALNOVEX.LogoModule.Services.Interfaces
{
    public interface IProductLogoService
    {
        string GetProductLogo();

        void SetProductLogo(string logoName);
    }
}
