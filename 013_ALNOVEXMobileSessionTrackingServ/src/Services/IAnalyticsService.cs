/*
 * Contract for analytics reporting. In AnalyticsService, Initialize subscribes EventHandler to bus
 * events, SetPageName labels later SendEvent calls, and SendError reports exceptions with optional
 * properties.
 */
using ALNOVEX.Mobile.Common.Services.Models.Events;
using static ALNOVEX.Mobile.SessionTracking.Services.Model.AnalyticEventProperties;
using System;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.SessionTracking.Services.Services
{
    public interface IAnalyticsService
    {
        void EventHandler(AnalyticEventArgs analyticEventArgs);

        void Initialize();

        void SetPageName(string pageName);

        void SendEvent(EnumAnalyticEvent enumAnalyticEvent, Dictionary<string, string> properties = null);

        void SendError(Exception exception, Dictionary<string, string> properties = null);
    }
}
