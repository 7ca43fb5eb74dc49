/*
 * Prism pub-sub event carrying a page name; the landing view model publishes it after pushing
 * ResourcePage.
 */
using Prism.Events;

namespace ALNOVEX.DORREZO.ResourceLibrary.Events
{
    public class PageNavigationEvent : PubSubEvent<string>
    {
    }
}
