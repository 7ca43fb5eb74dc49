namespace ALNOVEX.Mobile.NetworkSearch.Core.Logging
{
    /// <summary>
    /// Simple, cross platform application logging abstraction
    /// </summary>
	public interface ILogger
	{
        /// <summary>
        /// Base logger from which all other loggers notate
        /// </summary>
        /// <param name="message">Message to be logged</param>
        /// <param name="category">User defined category</param>
        /// <param name="priority">Priority of message</param>
		void Log(string message, Category category, Priority priority);
	}
}
