/*
 * Prism event whose payload carries a popup's header and body text.
 */
using Prism.Events;

namespace ALNOVEX.Mobile.Events
{
    public class ShowPopupEvent : PubSubEvent<ShowPopupEventArgs>
    {
    }

    public class ShowPopupEventArgs
    {
        public string Header { get; set; }

        public string Body { get; set; }
    }
}
