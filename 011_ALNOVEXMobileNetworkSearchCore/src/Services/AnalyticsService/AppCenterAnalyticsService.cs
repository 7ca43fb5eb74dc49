/*
 * Forwards analytics events to App Center in two ways: events published on the Prism event
 * aggregator reach EventHandler once Initialize has subscribed it, and are sent with their own
 * name and properties, while SendEvent builds a dotted name from a category key and the current
 * page name. SendEvent sends only when the application store holds ENVIRONMENT equal to "PROD".
 * Start and End are shared between the NavigatedTo and NavigatingFrom cases, so a visit duration
 * is meaningful only when NavigatedTo is sent before NavigatingFrom. SetPageName should run before
 * SendEvent, because every built name includes PageName.
 */
using ALNOVEX.Mobile.Common.Services.Models.Events;
using static ALNOVEX.Mobile.NetworkSearch.Core.Model.AnalyticEventProperties;
using Microsoft.AppCenter.Analytics;
using Prism.AppModel;
using Prism.Events;
using System;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.AnalyticsService
{
    public class AppCenterAnalyticsService : IAppCenterAnalyticsService
    {
        private IEventAggregator _eventAggregator;
        private readonly IApplicationStore _applicationStore;
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        /// <summary>
        /// Page segment of each name SendEvent builds; until SetPageName runs it is null, and
        /// concatenation then leaves that segment empty.
        /// </summary>
        string PageName;

        public AppCenterAnalyticsService(IEventAggregator eventAggregator, IApplicationStore applicationStore)
        {
            _eventAggregator = eventAggregator;
            _applicationStore = applicationStore;
        }

        //Aggregate all event for analytics
        public void Initialize()
        {
            // Events arriving here skip the PROD check that SendEvent applies.
            _eventAggregator.GetEvent<AnalyticEvent>().Subscribe(EventHandler);
        }
        //Send event to App center
        private void SendToAppCenter(string name, IDictionary<string, string> properties)
        {
            Analytics.TrackEvent(name, properties);
        }

        //Called to assigned the page name
        public void SetPageName(string pageName)
        {
            PageName = pageName;
        }

        //Send Event to App center
        public void SendEvent(Model.AnalyticEventProperties.EnumAnalyticEvent enumAnalyticEvent, Dictionary<string, string> properties = null)
        {
            // A missing key or any other value skips the whole method, so Start and End are not
            // updated outside PROD either.
            if (_applicationStore.Properties.ContainsKey("ENVIRONMENT") && _applicationStore.Properties["ENVIRONMENT"].ToString() == "PROD")
            {
                string eventName = "";
                switch (enumAnalyticEvent)
                {
                    case Model.AnalyticEventProperties.EnumAnalyticEvent.NavigatedTo:
                        // Read back by the NavigatingFrom case to compute the time spent on the
                        // page.
                        Start = DateTime.Now;
                        eventName = PageLifeCycle.CategoryKey + "."+ PageName + "." + PageLifeCycle.PageVisitedKey;
                        break;

                    case Model.AnalyticEventProperties.EnumAnalyticEvent.NavigatingFrom:
                        End = DateTime.Now;
                        // The caller's properties are replaced by the duration bucket; for
                        // example, Start 10:00:00 and End 10:00:45 give 45 s, which is over 30 s
                        // but within 1 minute, so Range2 is sent.
                        properties = GetNavigationDurationRange(End - Start);
                        eventName = PageLifeCycle.CategoryKey + "." + PageName + "." + PageLifeCycle.PageLeftKey;
                        break;

                    case Model.AnalyticEventProperties.EnumAnalyticEvent.UserAction:
                        eventName = UserAction.CategoryKey + "." + PageName;
                        break;

                    case Model.AnalyticEventProperties.EnumAnalyticEvent.AppAction:
                        eventName = AppAction.CategoryKey + "." + PageName;
                        break;

                    // An unlisted enum value leaves eventName as "", and the send below still runs
                    // with it.
                    default:
                    break;
                }

                SendToAppCenter(eventName, properties);
            }
        }


        /// <summary>
        /// Determine the range of the difference times in navigating to and from.
        /// </summary>
        public Dictionary<string, string> GetNavigationDurationRange (TimeSpan duration)
        {
            // Upper bounds are inclusive: exactly 30 s is Range1 and exactly 60 s is Range2. If
            // NavigatedTo never ran, Start is DateTime.MinValue, so the difference is huge and
            // falls in the greatest range.
            if (duration <= TimeSpan.FromSeconds(30))
                return PageLifeCycle.VisitDurationWithRange1;
            else if (duration <= TimeSpan.FromMinutes(1))
                return PageLifeCycle.VisitDurationWithRange2;
            else if (duration <= TimeSpan.FromMinutes(2))
                return PageLifeCycle.VisitDurationWithRange3;
            else if (duration <= TimeSpan.FromMinutes(4))
                return PageLifeCycle.VisitDurationWithRange4;
            else if (duration > TimeSpan.FromMinutes(4))
                return PageLifeCycle.VisitDurationWithGreatestRange;
            else
                return null;
        }


        //Listen to any event and send to App Center
        public void EventHandler(AnalyticEventArgs analyticEventArgs)
        {
            SendToAppCenter(analyticEventArgs.EventName, analyticEventArgs.Properties);
        }
    }
}
