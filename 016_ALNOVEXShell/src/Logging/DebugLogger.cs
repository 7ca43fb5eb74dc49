/*
 * Sends the image loading library's debug and error messages to the debugger output; nothing is
 * stored or shown to the user.
 */
using System;
using FFImageLoading.Helpers;

namespace ALNOVEX.Shell.Logging
{
    /// <summary>
    /// Image loader messages, written to the debug output.
    /// </summary>
    public class DebugLogger : IMiniLogger
    {
        public void Debug(string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
        }

        public void Error(string errorMessage)
        {
            System.Diagnostics.Debug.WriteLine(errorMessage);
        }

        public void Error(string errorMessage, Exception ex)
        {
            // The exception's ToString, stack trace included, goes on the line below the message.
            System.Diagnostics.Debug.WriteLine(errorMessage + Environment.NewLine + ex);
        }
    }
}
