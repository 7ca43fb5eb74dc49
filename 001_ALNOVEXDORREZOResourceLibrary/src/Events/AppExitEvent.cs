/*
 * Prism pub-sub event with a bool payload; ResourcePageViewModel clears its external-link flag
 * when true.
 */
using Prism.Events;

namespace ALNOVEX.DORREZO.ResourceLibrary.Events
{
    public class AppExitEvent : PubSubEvent<bool>
    {
    }
}
