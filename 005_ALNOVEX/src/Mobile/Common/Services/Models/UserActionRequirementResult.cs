/*
 * Result of a user action requirement check: a flag, a page name, and parameters that
 * ToNavigationParameters can turn into Prism navigation parameters.
 */
using System.Collections.Generic;

namespace ALNOVEX.Mobile.Common.Services.Models
{
    public class UserActionRequirementResult
    {
        public string ActionPageName { get; set; }

        public Dictionary<string, object> ActionNavigationParameters { get; set; }

        public bool IsRequired { get; set; }
    }
}
