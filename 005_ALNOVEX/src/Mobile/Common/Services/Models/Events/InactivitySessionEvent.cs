/*
 * Prism pub-sub event carrying a session timer action. Its payload has the same shape as
 * ActivitySessionEvent but uses a separate channel.
 */
using ALNOVEX.Mobile.Common.Services.Models.Enums;
using Prism.Events;
using System;

namespace ALNOVEX.Mobile.Common.Services.Models.Events
{
    public class InactivitySessionEvent:PubSubEvent<InactivitySessionEventArgs> { }

    public class InactivitySessionEventArgs : EventArgs
    {
        public EnumSessionTimerAction SessionTimerAction { get; set; }
    }
}
