// Stand-in for Prism 7.2 (Prism.Logging): the logger facade the parts inject.
using System.Diagnostics;

namespace Prism.Logging
{
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn
    }

    public enum Priority
    {
        None,
        High,
        Medium,
        Low
    }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }

    /// <summary>Writes to the debug output.</summary>
    public class DebugLogger : ILoggerFacade
    {
        public void Log(string message, Category category, Priority priority)
        {
            Debug.WriteLine($"{category.ToString().ToUpperInvariant()}: {message}. Priority: {priority}.");
        }
    }

    /// <summary>The logger registered when the application gives none: writes nothing.</summary>
    public class EmptyLogger : ILoggerFacade
    {
        public void Log(string message, Category category, Priority priority)
        {
        }
    }
}
