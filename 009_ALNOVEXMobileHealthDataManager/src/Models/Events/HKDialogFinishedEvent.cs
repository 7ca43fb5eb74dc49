/*
 * Payload-free Prism event; the Apple Watch page's subscriber marks HealthKit enabled.
 */
using Prism.Events;

namespace ALNOVEX.Mobile.HealthDataManager.Models.Events
{
    public class HKDialogFinishedEvent : PubSubEvent 
    {

    }
}
