using System;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Logging
{
    /// <summary>
    /// Enum that denotes flags for analytics/logging frameworks to be able to support
    /// </summary>
	public enum Priority
	{
        /// <summary>
        /// None is 0 and therefore the default value of an unset Priority.
        /// </summary>
        None,
        High,
        Medium,
        Low
	}
}
