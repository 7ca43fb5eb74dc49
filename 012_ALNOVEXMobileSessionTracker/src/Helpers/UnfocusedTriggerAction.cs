using Xamarin.Forms;

namespace ALNOVEX.Mobile.SessionTracker.Helpers
{
    /// <summary>
    /// Tells the history page that a range was picked.
    /// </summary>
    public class UnfocusedTriggerAction : TriggerAction<Picker>
    {
        protected override void Invoke(Picker sender)
        {
            MessagingCenter.Send(this, "changeDateRange");
        }
    }

    /// <summary>
    /// Tells the history page that a custom date was picked.
    /// </summary>
    public class UnfocusedDatePickerEvent : TriggerAction<DatePicker>
    {
        protected override void Invoke(DatePicker sender)
        {
            MessagingCenter.Send(this, "changeCustomDate");
        }
    }
}
