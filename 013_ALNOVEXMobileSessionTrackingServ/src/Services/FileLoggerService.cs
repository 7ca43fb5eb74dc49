/*
 * Forwards the four log levels to a single NLog logger. The message and args are passed to NLog
 * unchanged, and NLog does the {0}-style formatting.
 */
using ALNOVEX.Mobile.SessionTracking.Services.Helpers;
using NLog;

namespace ALNOVEX.Mobile.SessionTracking.Services.Services
{
    /// <summary>
    /// Passes each line to the NLog logger of the file logger factory.
    /// </summary>
    public class FileLoggerService : IFileLoggerService
    {
        private readonly Logger _logger;

        public FileLoggerService(IFileLoggerFactory fileLoggerFactory)
        {
            // Taken once from the factory at construction and shared by every call on this
            // instance.
            _logger = fileLoggerFactory.GetLog();
        }

        public void Info(string message, params object[] args)
        {
            _logger.Info(message, args);
        }

        public void Warn(string message, params object[] args)
        {
            _logger.Warn(message, args);
        }

        public void Error(string message, params object[] args)
        {
            _logger.Error(message, args);
        }

        public void Fatal(string message, params object[] args)
        {
            _logger.Fatal(message, args);
        }
    }
}
