/*
 * Sends analytics events and handled errors to App Center. Once Initialize has subscribed
 * EventHandler, events published on the Prism AnalyticEvent bus are forwarded unchanged. SendEvent
 * instead builds a dotted category from a category key, the page name last given to SetPageName
 * and, for lifecycle events, a visited or left suffix, and sends only when the application store's
 * ENVIRONMENT property is "PROD". NavigatedTo and NavigatingFrom share the Start and End
 * timestamps, so a page's NavigatingFrom must follow its own NavigatedTo for the measured duration
 * to be meaningful. SendError reports exceptions through Crashes.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism.AppModel;
using Prism.Events;
using System.Collections.Generic;
using System;
using ALNOVEX.Mobile.Common.Services.Models.Events;
using static ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties;

namespace ALNOVEX.Mobile.SessionTracking.Services.Services
{
    public class AnalyticsService : IAnalyticsService
    {
        IEventAggregator _eventAggregator;
        readonly IApplicationStore _applicationStore;

        /// <summary>
        /// Set by SetPageName and built into each category SendEvent makes; while null, it adds
        /// nothing to the concatenated name.
        /// </summary>
        string PageName;


        /// <summary>
        /// Stamped on NavigatedTo and read on NavigatingFrom to measure how long the page was
        /// shown.
        /// </summary>
        public DateTime Start { get; set; }
        public DateTime End { get; set; }

        public AnalyticsService(IEventAggregator eventAggregator, IApplicationStore applicationStore)
        {
            _eventAggregator = eventAggregator;
            _applicationStore = applicationStore;
        }

        public void Initialize()
        {
            // Until this runs, events published on the aggregator are not forwarded to App Center.
            _eventAggregator.GetEvent<AnalyticEvent>().Subscribe(EventHandler);
        }

        void SendToAppCenter(string name, IDictionary<string, string> properties)
        {
            Analytics.TrackEvent(name, properties);
        }

        public void SendError(Exception e, Dictionary<string, string> properties = null)
        {
            // Picks the overload so that no property set is sent when the caller gives none.
            if (properties == null)
            {
                Crashes.TrackError(e);
            }
            else
            {
                Crashes.TrackError(e, properties);
            }
        }

        public void SetPageName(string pageName)
        {
            PageName = pageName;
        }

        public void SendEvent(EnumAnalyticEvent enumAnalyticEvent, Dictionary<string, string> properties = null)
        {
            string category = "";

            // Events are dropped outside production: a missing ENVIRONMENT key and any value other
            // than "PROD" both skip sending.
            if (_applicationStore.Properties.ContainsKey("ENVIRONMENT") && _applicationStore.Properties["ENVIRONMENT"].ToString() == "PROD")
            {
                switch (enumAnalyticEvent)
                {
                    case EnumAnalyticEvent.NavigatedTo:
                        Start = DateTime.Now;
                        category = PageLifeCycle.CategoryKey + "." + PageName + "." + PageLifeCycle.PageVisitedKey;
                        break;
                    case EnumAnalyticEvent.NavigatingFrom:
                        End = DateTime.Now;
                        if (properties == null)
                        {
                            properties = new Dictionary<string, string>();
                        }
                        // The sent properties are the duration bucket; for example, leaving 90
                        // seconds after NavigatedTo falls between 1 and 2 minutes and gives
                        // Range3.
                        properties = GetNavigationDurationRange(End - Start);
                        category = PageLifeCycle.CategoryKey + "." + PageName + "." + PageLifeCycle.PageLeftKey;
                        break;
                    case EnumAnalyticEvent.UserAction:
                        category = UserAction.CategoryKey + "." + PageName;
                        break;
                    case EnumAnalyticEvent.AppAction:
                        category = AppAction.CategoryKey + "." + PageName;
                        break;
                    default:
                        break;
                }

                SendToAppCenter(category, properties);
            }
        }

        /// <summary>
        /// Maps a visit length to one of five preset property sets: up to 30 s, up to 1 min, up to
        /// 2 min, up to 4 min, and above. Each boundary belongs to the lower bucket, so exactly 60
        /// s yields Range2, and a negative duration lands in the first bucket.
        /// </summary>
        public Dictionary<string, string> GetNavigationDurationRange(TimeSpan duration)
        {
            if (duration <= TimeSpan.FromSeconds(30))
            {
                return PageLifeCycle.VisitDurationWithRange1;
            }
            else if (duration > TimeSpan.FromSeconds(30) && duration <= TimeSpan.FromMinutes(1))
            {
                return PageLifeCycle.VisitDurationWithRange2;
            }
            else if (duration > TimeSpan.FromMinutes(1) && duration <= TimeSpan.FromMinutes(2))
            {
                return PageLifeCycle.VisitDurationWithRange3;
            }
            else if (duration > TimeSpan.FromMinutes(2) && duration <= TimeSpan.FromMinutes(4))
            {
                return PageLifeCycle.VisitDurationWithRange4;
            }
            else if (duration > TimeSpan.FromMinutes(4))
            {
                return PageLifeCycle.VisitDurationWithGreatestRange;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Forwards a bus event's name and properties as they are, with no environment check and no
        /// page-name prefix, unlike SendEvent.
        /// </summary>
        public void EventHandler(AnalyticEventArgs analyticEventArgs)
        {
            SendToAppCenter(analyticEventArgs.EventName, analyticEventArgs.Properties);
        }
    }
}
