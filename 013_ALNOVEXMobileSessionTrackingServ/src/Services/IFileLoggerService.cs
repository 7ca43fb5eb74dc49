namespace ALNOVEX.Mobile.SessionTracking.Services.Services
{
    /// <summary>
    /// Writes to the app's log file; the message may hold {0}-style places for args.
    /// </summary>
    public interface IFileLoggerService
    {
        void Info(string message, params object[] args);

        void Warn(string message, params object[] args);

        void Error(string message, params object[] args);

        void Fatal(string message, params object[] args);
    }
}
