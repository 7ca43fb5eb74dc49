/*
 * Data holder naming a navigation event and page, plus a string-to-string property map.
 */
using System.Collections.Generic;

namespace ALNOVEX.Mobile.Events
{
    public class PageNavigationEventArg
    {
        public string EventName { get; set; }
        public string PageName { get; set; }
        public Dictionary<string, string> Properties { get; set; }
    }
}
