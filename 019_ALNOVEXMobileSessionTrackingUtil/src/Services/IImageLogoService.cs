/*
 * Contract for storing logo images in the database and turning a source into a Xamarin.Forms
 * ImageSource. The lookups take an optional cache duration, where null leaves its handling to the
 * implementation.
 */
using ALNOVEX.Mobile.SessionTracking.Utilities.DataAccess;
using Xamarin.Forms;
using Constants = ALNOVEX.Mobile.SessionTracking.Utilities.Constants;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services
{
    public interface IImageLogoService
    {
        ImageLogoEntity GetImage(string imageDbName, System.TimeSpan? cacheDuration = null);
        string GetImageSource(string imageDbName, System.TimeSpan? cacheDuration = null);
        void InsertImage(ImageLogoEntity imageLogo);
        void UpdateImage(ImageLogoEntity imageLogo);
        void DeleteImage(ImageLogoEntity imageLogo);
        void DeleteAllImages();
        /// <summary>
        /// The sourceType tells how the imageSource string is to be read.
        /// </summary>
        ImageSource GetImageAsString(Constants.ImageSourceType sourceType, string imageSource);
    }
}
