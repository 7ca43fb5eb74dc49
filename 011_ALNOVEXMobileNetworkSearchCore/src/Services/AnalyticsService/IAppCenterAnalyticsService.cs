using ALNOVEX.Mobile.Common.Services.Models.Events;
using ALNOVEX.Mobile.NetworkSearch.Core.Model;
using System;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Services.AnalyticsService
{
    /// <summary>
    /// Abstraction over App Center analytics. Initialize is meant to run before any events are
    /// sent, and SetPageName sets the page context that later events are tracked under.
    /// </summary>
    public interface IAppCenterAnalyticsService
    {
        /// <summary>
        /// Event Handler for whenever we send an Analytic Event
        /// </summary>
        /// <param name="analyticEventArgs">Event arguments to be captured</param>
        void EventHandler(AnalyticEventArgs analyticEventArgs);

        /// <summary>
        /// Initializing AppCenter Analytics services
        /// </summary>
        void Initialize();

        /// <summary>
        /// Sets page name to track for the specific view
        /// </summary>
        /// <param name="pageName">Actual view name</param>
        void SetPageName(string pageName);

        /// <summary>
        /// Sends an event to tracking service
        /// </summary>
        /// <param name="enumAnalyticEvent">Type of AnalyticsEvent enum</param>
        /// <param name="properties">Additionals properties to send with the event in a Dictionary Object</param>
        void SendEvent(AnalyticEventProperties.EnumAnalyticEvent enumAnalyticEvent, Dictionary<string, string> properties = null);

    }
}
