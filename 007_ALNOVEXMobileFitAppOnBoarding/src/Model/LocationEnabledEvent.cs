using Prism.Events;

namespace ALNOVEX.Mobile.FitApp.OnBoarding.Model
{
    /// <summary>
    /// Published by the platform when the user grants location access.
    /// </summary>
    public class LocationEnabledEvent : PubSubEvent
    {
    }
}
