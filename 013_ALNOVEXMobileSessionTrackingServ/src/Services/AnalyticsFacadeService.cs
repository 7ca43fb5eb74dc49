/*
 * Implements the analytics service with empty bodies, so initialization, page naming, event
 * sending and error reporting have no effect. The properties dictionaries passed in are neither
 * read nor kept.
 */
using System.Collections.Generic;
using ALNOVEX.Mobile.Common.Services.Models.Events;
using ALNOVEX.Mobile.SessionTracking.Services.Model;

namespace ALNOVEX.Mobile.SessionTracking.Services.Services
{
    public class AnalyticsFacadeService : IAnalyticsService
    {
        public void EventHandler(AnalyticEventArgs analyticEventArgs)
        {
        }

        public void Initialize()
        {
        }

        public void SendEvent(AnalyticEventProperties.EnumAnalyticEvent enumAnalyticEvent, Dictionary<string, string> properties)
        {
        }

        public void SendError(System.Exception exception, Dictionary<string, string> properties)
        {
        }

        public void SetPageName(string pageName)
        {
        }
    }
}
