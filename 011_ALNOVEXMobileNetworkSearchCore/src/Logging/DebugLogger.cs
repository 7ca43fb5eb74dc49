using System.Diagnostics;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Logging
{
    /// <summary>
    /// Debug logger for use while in debug mode on mobile
    /// </summary>
	public class DebugLogger : ILogger
	{
        /// <summary>
        /// Logging method
        /// </summary>
        /// <param name="message">Message to log</param>
        /// <param name="category">User-defined category</param>
        /// <param name="priority">Message priority</param>
		public void Log(string message, Category category, Priority priority)
		{
            // Produces lines such as "Info - High: Loaded". Debug.WriteLine is conditional on the
            // DEBUG symbol, so release builds emit nothing.
            Debug.WriteLine(string.Format("{0} - {1}: {2}", category, priority, message));
		}
	}
}
