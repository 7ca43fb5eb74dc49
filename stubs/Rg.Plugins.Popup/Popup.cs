// Stand-in for Rg.Plugins.Popup: only the start-up call the Android activity makes (the app shows
// no popup pages). The activity and bundle are taken as plain objects.
namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(object context, object bundle)
        {
        }
    }
}
