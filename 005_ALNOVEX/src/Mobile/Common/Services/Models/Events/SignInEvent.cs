/*
 * Prism pub-sub event with an empty payload; publishing it is the whole signal.
 */
using System;
using Prism.Events;

namespace ALNOVEX.Mobile.Common.Services.Models.Events
{
    public class SignInEvent : PubSubEvent<SignInEventArgs> { }

    public class SignInEventArgs : EventArgs
    {

    }
}
