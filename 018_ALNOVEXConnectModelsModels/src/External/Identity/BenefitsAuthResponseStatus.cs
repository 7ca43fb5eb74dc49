/*
 * Error status fields, all strings, so Errors and Meta arrive as raw text rather than as
 * structured objects.
 */
namespace ALNOVEX.Connect.Models.Models.External.Identity
{
    public class BenefitsAuthResponseStatus
    {
        public string ErrorCode { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public string Errors { get; set; }
        public string Meta { get; set; }
    }
}
