using Prism.Events;
using Prism.Navigation;
using Xamarin.Forms.Maps;

namespace ALNOVEX.Mobile.SessionTracker.Models.Events
{
    /// <summary>
    /// The goal was reached; the timer page plays its animation.
    /// </summary>
    public class SessionCompletedEvent : PubSubEvent { }

    /// <summary>
    /// A session row that paused or resumed a session.
    /// </summary>
    public class SessionPausedEvent : PubSubEvent<ActiveSession> { }

    /// <summary>
    /// True when the user pauses, false when the user resumes.
    /// </summary>
    public class SessionManualPausedEvent : PubSubEvent<bool> { }

    /// <summary>
    /// Asks the host to open the page named by the "pageId" parameter.
    /// </summary>
    public class NavigationEvent : PubSubEvent<NativeEventArgs> { }

    public class NativeEventArgs
    {
        public NativeEventArgs(NavigationParameters parameters)
        {
            Parameters = parameters;
        }

        public NavigationParameters Parameters { get; }
    }

    public class MapPinClickedEvent : PubSubEvent<Position> { }

    public class FacilityCardSwipedEvent : PubSubEvent<Position> { }

    public class HamburgerMenuClickEvent : PubSubEvent<bool> { }

    public class AppHasFocusEvent : PubSubEvent<bool> { }
}
