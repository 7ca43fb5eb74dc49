/*
 * Holds the MessagingCenter message name shared by search senders and subscribers.
 */
namespace ALNOVEX.Mobile.NetworkSearch.Components.Services.Shared
{
    class PubSubConstants
    {
        public const string SearchEventArgs = "SearchEventArgs";
    }
}
