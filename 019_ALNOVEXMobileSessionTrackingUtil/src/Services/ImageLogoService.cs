/*
 * Caches one company logo per name in the image repository and refreshes it from a remote
 * customization endpoint. GetImage serves the stored row unless a cache duration is given and has
 * run out. In that case GetNewImageIfNeeded calls GetNewImage, which first authenticates in
 * GetImageFromApi and then downloads the logo with the bearer token stored there. A newly fetched
 * logo replaces the stored row only when its full logo URL differs. GetImageAsString turns a
 * stored source into an ImageSource according to its source type.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess;
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess.Repositories;
using Newtonsoft.Json;
using Prism.AppModel;
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services
{
    public class ImageLogoService : IImageLogoService
    {
        private readonly IImageLogoRepository _imageLogoRepository;
        private readonly IAPIRequestService _apiRequestService;
        private readonly IApplicationStore _applicationStore;
        private readonly IAccountContext _accountContext;
        private readonly IRequestService _requestService;
        /// <summary>
        /// Written by each GetImageFromApi call and read by GetNewImage right after it. Because the
        /// service is a singleton, the value is shared by all callers.
        /// </summary>
        private string _bearerToken = string.Empty;
        
        public ImageLogoService(IImageLogoRepository imageLogoRepository,
                                IAPIRequestService apiRequestService,
                                IApplicationStore applicationStore,
                                IAccountContext accountContext,
                                IRequestService requestService)
        {
            _imageLogoRepository = imageLogoRepository;
            _apiRequestService = apiRequestService;
            _applicationStore = applicationStore;
            _accountContext = accountContext;
            _requestService = requestService;
        }
        public void InsertImage(ImageLogoEntity imageLogo)
        {
            _imageLogoRepository.Save(imageLogo);
        }

        public void UpdateImage(ImageLogoEntity imageLogo)
        {
            _imageLogoRepository.Update(imageLogo);
        }

        public void DeleteImage(ImageLogoEntity imageLogo)
        {
            _imageLogoRepository.Delete(imageLogo);
        }

        public void DeleteAllImages()
        {
            _imageLogoRepository.DeleteAll();
        }

        /// <summary>
        /// Null when GetImage finds no row and no download produces one.
        /// </summary>
        public string GetImageSource(string imageDbName, TimeSpan? cacheDuration = null)
        {
            return GetImage(imageDbName, cacheDuration)?.Source;
        }

        public ImageLogoEntity GetImage(string imageDbName, TimeSpan? cacheDuration = null)
        {
            var imageEntity = _imageLogoRepository.Get(imageDbName);
            try
            {
                // Without a cache duration, a stored row with a non-empty source is returned and
                // no request is made.
                if (!cacheDuration.HasValue && !string.IsNullOrEmpty(imageEntity?.Source))
                {
                    return imageEntity;
                }
                // For example, a row inserted at 10:00 UTC with a one-hour duration is valid until
                // 11:00. At 10:30 the stored row is returned, and at 11:30 a refresh is attempted.
                if (cacheDuration.HasValue)
                {
                    // With no stored row, validTime is null. The lifted comparison null > now is
                    // false, so execution goes to the refresh.
                    var validTime = imageEntity?.InsertedDate.Add(cacheDuration ?? new TimeSpan());
                    var now = DateTime.UtcNow;
                    // The source check runs only when validTime is non-null, which implies
                    // imageEntity is non-null, so reading Source cannot hit a null row.
                    if (validTime > now && !string.IsNullOrEmpty(imageEntity.Source))
                    {
                        return imageEntity;
                    }
                    return GetNewImageIfNeeded(imageEntity, imageDbName);
                }
                // Reached only without a cache duration and with no row or an empty source. The
                // result is that row or null, with no download.
                return imageEntity;
            }
            catch (Exception e)
            {
                // Any exception during the freshness check or refresh, including repository
                // writes, is written to the console, and the stored row is returned.
                Console.WriteLine(e.Message);
                return imageEntity;
            }
        }


        /// <summary>
        /// With no stored row and a successful fetch, saves and returns the new row. When the full
        /// logo URLs differ, it replaces the stored row. When they are equal, it keeps the stored
        /// row with its old InsertedDate, so an expired row is fetched again on the next call. With
        /// neither row present, it returns null.
        /// </summary>
        private ImageLogoEntity GetNewImageIfNeeded(ImageLogoEntity imageEntity, string imageDbName)
        {
            var newImageEntity = GetNewImage(imageDbName);
            if (imageEntity == null && newImageEntity != null)
            {
                // Downloaded content is marked Svg, overriding the DbBase64 default, so
                // GetImageAsString parses it as SVG text.
                newImageEntity.ImageSourceType = Constants.ImageSourceType.Svg;
                _imageLogoRepository.Save(newImageEntity);
                return newImageEntity;
            }
            if (newImageEntity?.CobrandLogoUrl != imageEntity?.CobrandLogoUrl)
            {
                newImageEntity.ImageSourceType = Constants.ImageSourceType.Svg;

                // The replacement row carries a fresh InsertedDate from its construction, so the
                // cache window restarts from this save.
                _imageLogoRepository.Delete(imageEntity);
                _imageLogoRepository.Save(newImageEntity);
                return newImageEntity;
            }
            return imageEntity;
        }

        /// <summary>
        /// Any failure becomes null. A null CustomLogo from GetImageFromApi makes the member access
        /// below throw, which lands in the catch.
        /// </summary>
        private ImageLogoEntity GetNewImage(string imageDbName)
        {
            try
            {
                var response = GetImageFromApi();

                // The logo path is joined to the DorteVexBaseUrl property by plain string
                // concatenation.
                var logoContent = _requestService.GetContent(
                    _applicationStore.Properties["DorteVexBaseUrl"].ToString() + response.CobrandColorLogo.CobrandLogoUrl,
                    _bearerToken
                    );

                // CobrandLogoUrl stores the full base-plus-path URL, and GetNewImageIfNeeded
                // compares on that value. Source is the response body text, which is empty when
                // GetContent fails.
                return new ImageLogoEntity
                {
                    Name = imageDbName,
                    Source = logoContent.ToString(),
                    CobrandLogoUrl = _applicationStore.Properties["DorteVexBaseUrl"].ToString() + response.CobrandColorLogo.CobrandLogoUrl,
                    HideSiteLogo = response.HideSiteLogo,
                    IsCustomized = response.IsCustomized,
                };
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Trades the account's access token for a bearer token at base URL plus
        /// CustomizationAuthUrl, then reads the customization JSON from base URL plus
        /// CustomizationImageUrl. Exceptions from Authenticate are not caught here and reach
        /// GetNewImage's catch.
        /// </summary>
        private CustomLogo GetImageFromApi()
        {
            _bearerToken = _requestService.Authenticate(
                _applicationStore.Properties["DorteVexBaseUrl"].ToString() + _applicationStore.Properties["CustomizationAuthUrl"].ToString(),
                _accountContext.AccessToken
                );

            if (string.IsNullOrEmpty(_bearerToken))
            {
                return null;
            }

            var requestResult = _requestService.Get<ImageCustomLogo>(_applicationStore.Properties["DorteVexBaseUrl"].ToString() + _applicationStore.Properties["CustomizationImageUrl"].ToString(), _bearerToken);
            // If Get failed, it returns a default ImageCustomLogo, whose CustomLogo is null.
            return requestResult.CustomLogo;
        }
        /// <summary>
        /// Converts a stored source by type. None passes the string through, Svg parses SVG text,
        /// URL loads an SVG from the address, DbBase64 decodes bytes, and Embedded reads the SVG
        /// file of that name embedded in the app's assembly. Any other type, or an embedded name
        /// not found, yields an empty source. Invalid Base64 throws FormatException here.
        /// </summary>
        public ImageSource GetImageAsString(Constants.ImageSourceType sourceType, string imageSource)
        {

            if (sourceType == Constants.ImageSourceType.None)
            {
                // The string is converted implicitly through Xamarin.Forms' string-to-ImageSource
                // operator.
                return imageSource;
            }
            if (sourceType == Constants.ImageSourceType.Svg)
            {
                return FFImageLoading.Svg.Forms.SvgImageSource.FromSvgString(imageSource);
            }
            if (sourceType == Constants.ImageSourceType.URL)
            {
                return FFImageLoading.Svg.Forms.SvgImageSource.FromUri(new Uri(imageSource));
            }
            if (sourceType == Constants.ImageSourceType.DbBase64)
            {
                var imageBytes = Convert.FromBase64String(imageSource);
                // The bytes are decoded once. The factory wraps them in a new MemoryStream each
                // time the image asks for a stream.
                return ImageSource.FromStream(() => new MemoryStream(imageBytes));
            }
            if (sourceType == Constants.ImageSourceType.Embedded)
            {
                var assembly = Application.Current.GetType().Assembly;
                // Matches by suffix, and the first hit wins. For example, imageSource "logo.svg"
                // matches a resource named "App.Images.logo.svg".
                var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("." + imageSource));
                if (resourceName != null)
                {
                    using (var reader = new StreamReader(assembly.GetManifestResourceStream(resourceName)))
                    {
                        return FFImageLoading.Svg.Forms.SvgImageSource.FromSvgString(reader.ReadToEnd());
                    }
                }
            }
            // Converted implicitly from an empty string, like the None branch.
            return string.Empty;
        }
    }
}
