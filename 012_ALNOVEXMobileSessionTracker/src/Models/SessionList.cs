using System.Collections.ObjectModel;

namespace ALNOVEX.Mobile.SessionTracker.Models
{
    /// <summary>
    /// The sessions of one day, as one group of the history list.
    /// </summary>
    public class SessionList : ObservableCollection<SessionHistoryItem>
    {
        public SessionList(string dayHeader)
        {
            DayHeader = dayHeader;
        }

        public string DayHeader { get; }

        /// <summary>
        /// "Goal Met" when one session of the day reached the goal, else empty.
        /// </summary>
        public string GoalMetText { get; set; }
    }
}
