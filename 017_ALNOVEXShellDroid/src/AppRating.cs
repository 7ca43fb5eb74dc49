/*
 * Opens the app store's review page for this app, found by its own Android package name.
 */
using ALNOVEX.Mobile.UserReview.Helpers;
using Plugin.StoreReview;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ALNOVEX.Shell.Droid
{
    public class AppRating : IAppRating
    {
        public void RateApp()
        {
            CrossStoreReview.Current.OpenStoreReviewPage(AppInfo.PackageName);
        }
    }
}
