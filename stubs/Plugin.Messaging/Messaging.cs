// Stand-in for Plugin.Messaging: a phone call is recorded as opened ("tel:...") through the
// Xamarin.Essentials stand-in's PhoneDialer.
namespace Plugin.Messaging
{
    public interface IPhoneCallTask
    {
        bool CanMakePhoneCall { get; }

        void MakePhoneCall(string number, string name = null);
    }

    public interface IMessaging
    {
        IPhoneCallTask PhoneDialer { get; }
    }

    public static class CrossMessaging
    {
        public static IMessaging Current { get; } = new MessagingImplementation();
    }

    internal class MessagingImplementation : IMessaging, IPhoneCallTask
    {
        public IPhoneCallTask PhoneDialer => this;

        public bool CanMakePhoneCall => true;

        public void MakePhoneCall(string number, string name = null)
        {
            Xamarin.Essentials.PhoneDialer.Open(number);
        }
    }
}
