using Prism.Events;

namespace ALNOVEX.Shell.Model.Events
{
    /// <summary>
    /// Published by the no-internet page once the connection is back; App returns to LastPage.
    /// </summary>
    public class InternetIsBackEvent : PubSubEvent<bool>
    {
    }

    /// <summary>
    /// Log Out tapped on the account page; the side menu asks and signs out.
    /// </summary>
    public class LogOutEvent : PubSubEvent
    {
    }

    public class MasterDetailClosedEvent : PubSubEvent
    {
    }
}
