/*
 * Declares a phone capability check and an action that dials a given number.
 */
namespace ALNOVEX.Mobile.NetworkSearch.Components.Helpers.Interfaces
{
    public interface IMessagingHelper
    {

        bool CanMakePhoneCall();

        void MakePhoneCall(string phoneNumber);
    }
}
