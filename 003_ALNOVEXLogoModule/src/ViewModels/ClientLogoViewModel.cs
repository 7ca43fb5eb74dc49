/*
 * Shows the client logo. It reuses the image source cached in the image service, or else fetches
 * the URL for the current dark-or-white choice, builds an SVG source from it and caches that for
 * later views. It always ends by resetting the service's lazy fetch, so a later view with no
 * cached source queries the API again.
 */
using Prism.Mvvm;
using System;
using Xamarin.Forms;
using FFImageLoading.Svg.Forms;
using ALNOVEX.LogoModule.Services.Interfaces;

namespace ALNOVEX.LogoModule.ViewModels
{
    public class ClientLogoViewModel : BindableBase
    {
        #region Private Variables

        private readonly IImageService _imageService;
        private ImageSource _source;

        #endregion

        #region Properties

        public ImageSource Source
        {
            get { return _source; }
            set
            {
                // Equal assignments return early and raise no PropertyChanged.
                if (Equals(_source, value))
                {
                    return;
                }

                SetProperty(ref _source, value);
            }
        }

        #endregion

        #region constructor

        public ClientLogoViewModel(IImageService imageService)
        {
            _imageService = imageService;
            GetImageSource();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Started from the constructor without awaiting, so Source may be set after construction
        /// returns. An empty URL leaves Source null and caches nothing.
        /// </summary>
        public async void GetImageSource()
        {
            var useDarkLogo = _imageService.UseDarkLogo();
            var source = _imageService.GetClientLogoImageSource();

            if (source == null)
            {
                var url = await _imageService.GetClientLogoURLAsync(useDarkLogo);

                if (!string.IsNullOrEmpty(url))
                {
                    Source = SvgImageSource.FromUri(new Uri(url));
                    _imageService.SetClientLogoImageSource(Source);
                }
                else
                {
                    Source = null;
                }
            }
            else
            {
                Source = source;
            }

            // Runs on both paths, including when a cached source was reused.
            _imageService.ResetLazyTask();
        }

        #endregion
    }
}
