// Stand-in for Plugin.StoreReview: the store page is recorded as opened ("market://...") through
// the Xamarin.Essentials stand-in's Launcher.
using Xamarin.Essentials;

namespace Plugin.StoreReview
{
    public interface IStoreReview
    {
        void OpenStoreReviewPage(string appId);
    }

    public static class CrossStoreReview
    {
        public static IStoreReview Current { get; } = new StoreReviewImplementation();
    }

    internal class StoreReviewImplementation : IStoreReview
    {
        public void OpenStoreReviewPage(string appId)
        {
            Launcher.OpenAsync("market://details?id=" + appId);
        }
    }
}
