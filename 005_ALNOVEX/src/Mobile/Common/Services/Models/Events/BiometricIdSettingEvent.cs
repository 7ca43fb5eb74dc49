/*
 * Prism pub-sub event that carries whether biometric ID is enabled.
 */
using Prism.Events;
using System;

namespace ALNOVEX.Mobile.Common.Services.Models.Events
{
    public class BiometricIdSettingEvent : PubSubEvent<BiometricIdSettingEventArgs> { }

    public class BiometricIdSettingEventArgs : EventArgs
    {
        public bool isBiometricIdEnabled { get; set; }
    }
}
