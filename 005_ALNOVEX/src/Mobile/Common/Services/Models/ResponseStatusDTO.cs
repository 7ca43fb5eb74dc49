/*
 * Shapes for an API error body. ResponseStatusDTO wraps a ResponseStatus, which carries an error
 * code, message, stack trace, per-field ResponseError entries and string metadata.
 * HttpRequestExceptionEx parses a failed response body into ResponseStatusDTO and keeps its
 * ResponseStatus.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ALNOVEX.Mobile.Common.Services.Models
{
    [DataContract]
    public class ResponseStatus
    {
        [DataMember]
        public string ErrorCode { get; set; }
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string StackTrace { get; set; }
        [DataMember]
        public List<ResponseError> Errors { get; set; }
        [DataMember]
        public Dictionary<string, string> Meta { get; set; }
    }

    public class ResponseError
    {
        public string ErrorCode { get; set; }
        public string FieldName { get; set; }
        public string Message { get; set; }
        public Dictionary<string, string> Meta { get; set; }
    }

    public class ResponseStatusDTO
    {
        public ResponseStatus ResponseStatus { get; set; }
    }
}
