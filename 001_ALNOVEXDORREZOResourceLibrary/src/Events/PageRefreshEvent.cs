/*
 * Prism pub-sub event whose payload is a single bool value.
 */
using Prism.Events;

namespace ALNOVEX.DORREZO.ResourceLibrary.Events
{
    public class PageRefreshEvent : PubSubEvent<bool>
    {
    }
}
