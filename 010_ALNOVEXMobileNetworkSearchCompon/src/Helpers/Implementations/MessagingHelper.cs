/*
 * Wraps the Plugin.Messaging phone dialer so callers can check whether the device can place calls
 * and then dial a number.
 */
using ALNOVEX.Mobile.NetworkSearch.Components.Helpers.Interfaces;
using Plugin.Messaging;

namespace ALNOVEX.Mobile.NetworkSearch.Components.Helpers.Implementations
{
    public class MessagingHelper : IMessagingHelper
    {
        private IPhoneCallTask _phoneDialer;

        public MessagingHelper()
        {
            // The dialer is fetched once here and reused by both methods.
            _phoneDialer = CrossMessaging.Current.PhoneDialer;
        }

        public bool CanMakePhoneCall()
        {
            return _phoneDialer.CanMakePhoneCall;
        }

        public void MakePhoneCall(string phoneNumber)
        {
            _phoneDialer.MakePhoneCall(phoneNumber,null);
        }
    }
}
