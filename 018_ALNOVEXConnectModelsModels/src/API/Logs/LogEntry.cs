/*
 * A log record with level, message, stack trace and site, all held as plain strings.
 */
namespace ALNOVEX.Connect.Models.Models.API.Logs
{
    public class LogEntry
    {
        public int Id { get; set; }
        public string LogLevel { get; set; }
        public string ErrorMessage { get; set; }
        public string StackTrace { get; set; }
        public string Website { get; set; }
    }
}
