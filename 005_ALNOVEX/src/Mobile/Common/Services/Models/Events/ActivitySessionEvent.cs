/*
 * Prism pub-sub event whose payload carries a session timer action for subscribers.
 */
using ALNOVEX.Mobile.Common.Services.Models.Enums;
using Prism.Events;
using System;

namespace ALNOVEX.Mobile.Common.Services.Models.Events
{
    public class ActivitySessionEvent : PubSubEvent<ActivitySessionEventArgs> { }

    public class ActivitySessionEventArgs : EventArgs
    {
        public EnumSessionTimerAction SessionTimerAction { get; set; }
    }
}
