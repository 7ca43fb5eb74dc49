/*
 * Fetches the client's cobrand logo record from the customization API once and shares it across
 * callers through a static Lazy task. Logo URL and product-logo visibility queries are answered
 * from that single result. The view models first read the ImageSources cached here and, when none
 * is cached, await the shared fetch through WaitForResult. ResetLazyTask and
 * ClearAllCachedLogoImage swap in a fresh Lazy so the next query calls the API again. The service
 * also holds the resolved images, the last visibility answer and the dark-or-white choice.
 */
using ALNOVEX.LogoModule.Services.Interfaces;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using FFImageLoading.Forms;
using Prism.AppModel;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALNOVEX.LogoModule.Services.Implementations
{
    public class ImageService : IImageService
    {
        #region Private Variables

        private readonly IAccountContext _accountContext;
        private readonly IAPIRequestService _apiRequestservice;
        private readonly IApplicationStore _applicationStore;
        private readonly ILogger _logger;
        private readonly IProductLogoService _productLogoService;
        private string _customizationURL;
        private bool _usedarkLogo { get; set; }
        private ImageSource _clientLogoImageSource { get; set; }
        private ImageSource _productLogoImageSource { get; set; }
        private bool _isProductLogoVisible { get; set; }
        /// <summary>
        /// Static, so all instances share one fetch; each constructor call and each reset replaces
        /// it.
        /// </summary>
        private static Lazy<Task<Logo>> lazy;
        private static SemaphoreSlim semaphoreSlim { get; set; }

        #endregion

        #region constructor

        public ImageService(
            IAccountContext accountContext,
            IAPIRequestService apiRequestService,
            IApplicationStore applicationStore,
            ILogger logger,
            IProductLogoService productLogoService)
        {
            _accountContext = accountContext;
            _apiRequestservice = apiRequestService;
            _applicationStore = applicationStore;
            _logger = logger;
            // The store entry must exist and be non-null, since ToString is called on it directly;
            // it is the base for both the token request and the /Logo path.
            _customizationURL = _applicationStore.Properties["LOGO_CUSTOMIZATION_URL"].ToString();
            _productLogoService = productLogoService;
            // Deferred: GetLogoFromAPI runs only on the first read of lazy.Value, and later reads
            // reuse that task.
            lazy = new Lazy<Task<Logo>>(() => { return GetLogoFromAPI(); });
            _isProductLogoVisible = false;
            semaphoreSlim = new SemaphoreSlim(1, 1);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns an empty string when no record came back, which the client view model treats as
        /// no logo.
        /// </summary>
        public async Task<string> GetClientLogoURLAsync(bool useDarkLogo)
        {
            var logo = await WaitForResult();

            if (logo == null)
            {
                return string.Empty;
            }
            else
            {
                if (useDarkLogo)
                {
                    return logo.CobrandColorLogoUrl;
                }
                else
                {
                    return logo.CobrandWhiteLogoUrl;
                }
            }
        }

        /// <summary>
        /// Defaults to showing the product logo: no record, or either cobrand URL null or empty
        /// (logged), gives true. Only a complete record lets HideSiteLogo decide; for example,
        /// HideSiteLogo true gives false. The answer is also kept for IsProductLogoVisible.
        /// </summary>
        public async Task<bool> GetProductLogoVisibilityAsync()
        {
            var logo = await WaitForResult();

            if (logo == null)
            {
                _isProductLogoVisible = true;
                return true;
            }

            if (string.IsNullOrEmpty(logo.CobrandColorLogoUrl) || string.IsNullOrEmpty(logo.CobrandWhiteLogoUrl))
            {
                _logger.LogError(new ArgumentException("At least one of client logo URL is missing"));
                _isProductLogoVisible = true;
                return true;
            }

            _isProductLogoVisible = !logo.HideSiteLogo;
            return _isProductLogoVisible;
        }

        /// <summary>
        /// Callers cannot await this; the semaphore serializes swaps, and the new Lazy makes no
        /// call until it is read.
        /// </summary>
        public async void ResetLazyTask()
        {
            await semaphoreSlim.WaitAsync();
            try
            {
                lazy = new Lazy<Task<Logo>>(() => { return GetLogoFromAPI(); });
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }

        private async Task<Logo> WaitForResult()
        {
            // When there is error calling LogoInfo api, we want to reload the lazy load logic to retry
            if (lazy.IsValueCreated && lazy.Value.IsFaulted)
            {
                // Not awaited; when the semaphore is free, WaitAsync completes at once, so the
                // swap is done before the next line reads lazy.Value.
                ResetLazyTask();
                return await lazy.Value;
            }
            return await lazy.Value;
        }

        /// <summary>
        /// Gets a bearer token for the customization URL, then requests LogoInfo from its /Logo
        /// path. An exception is logged and yields null, as does a null response, so awaiting
        /// callers get null instead of an exception.
        /// </summary>
        private async Task<Logo> GetLogoFromAPI()
        {
            Logo result = null;

            try
            {
                var accessToken = await _accountContext.GetBearerTokenAsync(_customizationURL, true);
                var logoInfo = await _apiRequestservice.GetAsync<LogoInfo>(_customizationURL + "/Logo", accessToken);

                if (logoInfo != null)
                {
                    result = logoInfo.Logo;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex);
                return result;
            }

            return result;
        }

        public string GetProductLogo()
        {
            return _productLogoService.GetProductLogo();
        }

        public void SetClientLogoImageSource(ImageSource imageSource)
        {
            _clientLogoImageSource = imageSource;
        }

        public void SetProductLogoImageSource(ImageSource imageSource)
        {
            _productLogoImageSource = imageSource;
        }

        /// <summary>
        /// Invalidates both images in every FFImageLoading cache layer and drops the stored sources
        /// so the view models rebuild them. Replacing lazy makes the next query refetch the record.
        /// </summary>
        public void ClearAllCachedLogoImage()
        {
            // Clear client logo cache
            CachedImage.InvalidateCache(_clientLogoImageSource, FFImageLoading.Cache.CacheType.All, true);

            // Clear product logo cache
            CachedImage.InvalidateCache(_productLogoImageSource, FFImageLoading.Cache.CacheType.All, true);

            _clientLogoImageSource = null;
            _productLogoImageSource = null;

            lazy = new Lazy<Task<Logo>>(() => { return GetLogoFromAPI(); });
        }

        public ImageSource GetClientLogoImageSource()
        {
            return _clientLogoImageSource;
        }

        public ImageSource GetProductLogoImageSource()
        {
            return _productLogoImageSource;
        }

        public bool IsProductLogoVisible()
        {
            return _isProductLogoVisible;
        }

        /// <summary>
        /// False until ToUseDarkLogo is called; the client view model passes it on, where true
        /// selects the color URL.
        /// </summary>
        public bool UseDarkLogo()
        {
            return _usedarkLogo;
        }

        public void ToUseDarkLogo()
        {
            _usedarkLogo = true;
        }

        public void ToUseWhiteLogo()
        {
            _usedarkLogo = false;
        }

        #endregion
    }
}
