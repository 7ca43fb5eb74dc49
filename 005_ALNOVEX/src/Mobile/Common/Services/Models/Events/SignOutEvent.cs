/*
 * Prism pub-sub event whose payload holds an alert title and message, plus a sign-out type that is
 * LoggedOut when not set.
 */
using ALNOVEX.Mobile.Common.Services.Models.Enums;
using Prism.Events;
using System;

namespace ALNOVEX.Mobile.Common.Services.Models.Events
{
    public class SignOutEvent:PubSubEvent<SignOutEventArgs> { }
    public class SignOutEventArgs : EventArgs
    {
        public string AlertTitle { get; set; }
        public string AlertMessage { get; set; }
        public EnumSignOutType SignOutType { get; set; }
    }
}
