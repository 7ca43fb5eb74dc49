/*
 * Prism pub-sub event carrying whether the user agreement was accepted.
 */
using System;
using Prism.Events;

namespace ALNOVEX.Mobile.Common.Services.Models.Events
{
    public class UserAgreementEvent : PubSubEvent<UserAgreementEventArgs> { }

    public class UserAgreementEventArgs : EventArgs
    {
        public bool Accepted { get; set; }
    }
}
