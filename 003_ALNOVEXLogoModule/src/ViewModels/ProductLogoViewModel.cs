/*
 * Shows the product logo and decides whether it is visible. A source cached in the image service
 * means visible at once. Otherwise visibility is asked of the service and, when true, an SVG is
 * loaded from the product logo file name and cached back. Like the client view model, it ends by
 * resetting the shared lazy fetch.
 */
using Prism.Mvvm;
using System;
using Xamarin.Forms;
using FFImageLoading.Svg.Forms;
using ALNOVEX.LogoModule.Services.Interfaces;

namespace ALNOVEX.LogoModule.ViewModels
{
    public class ProductLogoViewModel : BindableBase
    {
        #region Private Variables

        private readonly IImageService _imageService;
        private bool _isVisible;
        private ImageSource _source;

        #endregion

        #region Properties

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                // Equal assignments return early and raise no PropertyChanged.
                if (_isVisible == value)
                {
                    return;
                }

                SetProperty(ref _isVisible, value);
            }
        }

        public ImageSource Source
        {
            get { return _source; }
            set
            {
                if (Equals(_source, value))
                {
                    return;
                }

                SetProperty(ref _source, value);
            }
        }

        #endregion

        #region constructor

        public ProductLogoViewModel(IImageService imageService)
        {
            _imageService = imageService;
            GetImageSource();
        }

        #endregion

        #region Methods

        public async void GetImageSource()
        {
            var source = _imageService.GetProductLogoImageSource();

            if (source == null)
            {
                // The service answers true whenever no complete logo record exists, so a failed
                // fetch still shows the product logo.
                IsVisible = await _imageService.GetProductLogoVisibilityAsync();

                // When visible but the file name is null or empty, Source keeps its previous value
                // and nothing is cached.
                if (IsVisible)
                {
                    var productLogoFile = _imageService.GetProductLogo();

                    if (!string.IsNullOrEmpty(productLogoFile))
                    {
                        Source = SvgImageSource.FromFile(productLogoFile);
                        _imageService.SetProductLogoImageSource(Source);
                    }
                }
                else
                {
                    Source = null;
                }
            }
            else
            {
                // This class caches a source only after a visible answer, so visibility is set
                // true without asking the service.
                IsVisible = true;
                Source = source;
            }

            _imageService.ResetLazyTask();
        }

        #endregion
    }
}
