/*
 * Wraps the messaging plugin's phone dialer, captured once at construction, behind an interface: a
 * capability check, and a call that passes the number with a null second argument.
 */
using ALNOVEX.Mobile.FitApp.UserProfile.Helpers.Interfaces;
using Plugin.Messaging;

namespace ALNOVEX.Mobile.FitApp.UserProfile.Helpers.Implementations
{
    public class MessagingHelper : IMessagingHelper
    {
        private IPhoneCallTask _phoneDialer;
        public MessagingHelper()
        {
            _phoneDialer = CrossMessaging.Current.PhoneDialer;
        }
        public bool CanMakePhoneCall()
        {
            return _phoneDialer.CanMakePhoneCall;
        }
        public void MakePhoneCall(string phoneNumber)
        {
            _phoneDialer.MakePhoneCall(phoneNumber, null);
        }
    }
}
