// Stand-in for Xam.Plugin.WebView.Droid's FormsWebViewRenderer: only the start-up call the Android
// activity makes. There is no native web view; FormsWebView does its own loading.
namespace Xam.Plugin.WebView.Droid
{
    public static class FormsWebViewRenderer
    {
        public static void Initialize()
        {
        }
    }
}
