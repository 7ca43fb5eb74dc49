/*
 * Wraps an HTTP failure as an HttpRequestException that also records a response status code for
 * callers that catch it.
 */
using System;
using System.Net;
using System.Net.Http;

namespace ALNOVEX.DORREZO.ResourceLibrary.CustomExceptions
{
    public class HttpRequestExceptionEx : HttpRequestException
    {
        public HttpStatusCode HttpCode { get; }

        public HttpRequestExceptionEx(HttpStatusCode code) : this(code, null, null)
        {
        }

        public HttpRequestExceptionEx(HttpStatusCode code, string message) : this(code, message, null)
        {
        }

        /// <summary>
        /// Both shorter constructors chain here, passing null for any missing message or inner
        /// exception, so HttpCode is set on every path.
        /// </summary>
        public HttpRequestExceptionEx(HttpStatusCode code, string message, Exception inner) : base(message, inner)
        {
            HttpCode = code;
        }
    }
}
