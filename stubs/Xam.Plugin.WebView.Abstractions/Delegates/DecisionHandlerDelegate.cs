// Stand-in for Xam.Plugin.WebView's DecisionHandlerDelegate: the navigation request a FormsWebView
// hands to OnNavigationStarted handlers, which may cancel it or send it to the device.
namespace Xam.Plugin.WebView.Abstractions.Delegates
{
    public class DecisionHandlerDelegate
    {
        public string Uri { get; set; }

        public bool Cancel { get; set; }

        public bool OffloadOntoDevice { get; set; }
    }
}
