/*
 * Wraps a failed HTTP response in an exception that keeps the response, its status code and body
 * text, and tries to read an API error status from the body as JSON.
 */
using ALNOVEX.Mobile.Common.Services.Helpers;
using ALNOVEX.Mobile.Common.Services.Models;
using System;
using System.Net;
using System.Net.Http;

namespace ALNOVEX.Mobile.Common.Services.CustomExceptions
{
    public class HttpRequestExceptionEx : Exception
    {
        public HttpRequestExceptionEx(HttpResponseMessage httpResponseMessage, HttpStatusCode statusCode, string content)
        {
            HttpResponseMessage = httpResponseMessage;
            Content = content;
            HttpStatusCode = statusCode;

            ResponseStatusDTO content_ = null;

            // Attempt to get detailed response status from the content
            content.TryParseJson(out content_);
            // When the body fails to parse as JSON, or parses to JSON null, content_ stays null
            // and ResponseStatus is left null.
            ResponseStatus = content_?.ResponseStatus;
        }

        public HttpResponseMessage HttpResponseMessage { get; }
        public HttpStatusCode HttpStatusCode { get; }
        public string Content { get; }

        // API SPECIFIC
        public ResponseStatus ResponseStatus { get; set; }
    }
}
