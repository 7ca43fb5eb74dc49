/*
 * Contract for getting an NLog logger, keyed by the caller's source file path that the compiler
 * fills in, and the log path.
 */
using NLog;
using System.Runtime.CompilerServices;

namespace ALNOVEX.Mobile.SessionTracking.Services.Helpers
{
    public interface IFileLoggerFactory
    {
        Logger GetLog([CallerFilePath]string callerFilePath = "");
        string GetLogPath();
    }
}
