/*
 * Phone-dialing contract: check whether calls are possible, then place one.
 */
namespace ALNOVEX.Mobile.FitApp.UserProfile.Helpers.Interfaces
{
    public interface IMessagingHelper
    {
        bool CanMakePhoneCall();
        void MakePhoneCall(string phoneNumber);
    }
}
