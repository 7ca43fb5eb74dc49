/*
 * Prism event with no payload, raised and subscribed to through the event aggregator.
 */
using Prism.Events;

namespace ALNOVEX.Mobile.SessionTracking.Utilities.Models.Events
{
    public class NotifcationDialogDisappeared : PubSubEvent
    {
    }
}
