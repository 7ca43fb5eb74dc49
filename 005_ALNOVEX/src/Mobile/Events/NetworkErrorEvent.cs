/*
 * Prism event for network errors, carrying an empty event-args type.
 */
using Prism.Events;
using System;

namespace ALNOVEX.Mobile.Events
{
    public class NetworkErrorEvent : PubSubEvent<NetworkErrorEventArgs>
    {
    }

    public class NetworkErrorEventArgs : EventArgs
    {

    }
}
