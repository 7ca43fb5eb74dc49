// Stand-in for Microsoft.AppCenter (with its Analytics and Crashes namespaces): every call is
// recorded in StandInDevice.Calls, nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        internal static bool CrashesStarted { get; private set; }

        /// <summary>
        /// appSecret is ignored; CrashesStarted stays true once any Start call lists Crashes, and
        /// IsEnabledAsync reports just that.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            CrashesStarted |= services.Contains(typeof(Crashes.Crashes));
            StandInDevice.Record("Start " + string.Join(",", services.Select(s => s.Name)));
        }
    }

    /// <summary>
    /// The App Center calls the app made, oldest first.
    /// </summary>
    public static class StandInDevice
    {
        public static IList<string> Calls { get; } = new List<string>();

        internal static void Record(string call)
        {
            lock (Calls)
            {
                Calls.Add(call);
            }
        }

        internal static string Describe(IDictionary<string, string> properties)
        {
            return properties == null ? string.Empty : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            StandInDevice.Record("TrackEvent " + name + StandInDevice.Describe(properties));
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class ErrorReport
    {
    }

    public class ErrorAttachmentLog
    {
        public byte[] Data { get; private set; }

        public string FileName { get; private set; }

        public string ContentType { get; private set; }

        public static ErrorAttachmentLog AttachmentWithBinary(byte[] data, string filename, string contentType)
        {
            return new ErrorAttachmentLog { Data = data, FileName = filename, ContentType = contentType };
        }
    }

    public delegate IEnumerable<ErrorAttachmentLog> GetErrorAttachmentsCallback(ErrorReport report);

    public static class Crashes
    {
        /// <summary>
        /// Kept, never called: the stand-in sends no crash reports.
        /// </summary>
        public static GetErrorAttachmentsCallback GetErrorAttachments { get; set; }

        public static Task<bool> IsEnabledAsync()
        {
            return Task.FromResult(AppCenter.CrashesStarted);
        }

        /// <summary>
        /// Attachments are dropped, unlike App Center, which sends them with the error report.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
            StandInDevice.Record("TrackError " + exception.GetType().Name + ": " + exception.Message + StandInDevice.Describe(properties));
        }
    }
}
