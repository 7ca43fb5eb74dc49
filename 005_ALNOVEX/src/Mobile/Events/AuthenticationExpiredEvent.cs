/*
 * Prism pub/sub event with no payload, named for expired authentication.
 */
using Prism.Events;

namespace ALNOVEX.Mobile.Events
{
    public class AuthenticationExpiredEvent : PubSubEvent
    {
    }
}
