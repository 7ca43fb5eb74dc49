/*
 * Contract for a handler that takes one AnalyticEventArgs.
 */
using ALNOVEX.Mobile.Common.Services.Models.Events;
using System;

namespace ALNOVEX.Mobile.Common.Services.Services.Interfaces
{
    public interface IAnalyticService
    {
        void EventHandler(AnalyticEventArgs analyticEvent);
    }
}
