/*
 * Prism pub-sub event for analytics, whose payload is an event name, a parsed event kind and
 * string properties.
 */
using ALNOVEX.Mobile.Common.Services.Helpers;
using ALNOVEX.Mobile.Common.Services.Models.Enums;
using Prism.Events;
using System;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.Common.Services.Models.Events
{
    public class AnalyticEvent : PubSubEvent<AnalyticEventArgs> { }

    public class AnalyticEventArgs : EventArgs
    {
        private EnumAnalyticEvent _analyticEvent;

        public string EventName { get; set; }

        public EnumAnalyticEvent AnalyticEvent
        {
            get
            {
                // While the field is Unknown, each read parses EventName again, so "PageView"
                // yields PageView. A null or unparsable name gives Unknown, and parsing is retried
                // on the next read.
                if (this._analyticEvent == EnumAnalyticEvent.Unknown)
                {
                    this._analyticEvent = this.EventName.ToEnum<EnumAnalyticEvent>(default);
                }

                return this._analyticEvent;
            }
            set => this._analyticEvent = value;
        }

        public Dictionary<string, string> Properties { get; set; }
    }
}
