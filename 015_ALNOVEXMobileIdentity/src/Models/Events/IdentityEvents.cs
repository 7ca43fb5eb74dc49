using Prism.Events;

namespace ALNOVEX.MobileIdentity.Models.Events
{
    /// <summary>
    /// Published by the login pages when the password's Return key is pressed; the login view
    /// model signs in.
    /// </summary>
    public class PerformLoginEvent : PubSubEvent<PerformLoginEventArgs>
    {
    }

    public class PerformLoginEventArgs
    {
    }

    /// <summary>
    /// Published by the login view model to move the focus to the password box.
    /// </summary>
    public class FocusPasswordEntryEvent : PubSubEvent<FocusPasswordEntryEventArgs>
    {
    }

    public class FocusPasswordEntryEventArgs
    {
    }

    public class NavigateEvent : PubSubEvent<NavigateEventArgs>
    {
    }

    public class NavigateEventArgs
    {
        public string pageName { get; set; }
    }
}
