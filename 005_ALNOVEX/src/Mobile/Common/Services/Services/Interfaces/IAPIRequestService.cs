/*
 * Contract for HTTP calls to an API. GET, DELETE and POST each have one overload that returns a
 * deserialized TResult and one that returns the raw HttpResponseMessage, and PUT has both as well.
 * POST and PUT also take a TRequest body. Token and header arguments are optional and default to
 * null. The Delegate variants also take a function that yields an authorization string
 * asynchronously.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ALNOVEX.Mobile.Common.Services.Services.Interfaces
{
    public interface IAPIRequestService
    {
        /// <summary>
        /// Unlike the other methods, the token and provider are required here and no headers are
        /// taken.
        /// </summary>
        Task<TResult> PostAuthenticateAsync<TResult>(string uri, string token, string authProvider);

        /// <summary>
        /// Same arguments as GetAsync&lt;TResult&gt;, plus an optional function that returns a
        /// string task.
        /// </summary>
        Task<TResult> GetAsyncDelegate<TResult>(string uri, string apiToken = null, IDictionary<string, string> headers = null, System.Func<Task<string>> authorizationHandler = null);

        //GET TRESULT OVERLOAD
        Task<TResult> GetAsync<TResult>(string uri, string apiToken = null, IDictionary<string, string> headers = null);

        // GET HTTPRESPONSEMESSAGE OVERLOAD
        Task<HttpResponseMessage> GetAsync(string uri, string apiToken = null, IDictionary<string, string> headers = null);

        // DELETE TRESULT OVERLOAD
        Task<TResult> DeleteAsync<TResult>(string uri, string token = null, IDictionary<string, string> headers = null);

        // DELETE HTTPRESPONSEMESSAGE OVERLOAD
        Task<HttpResponseMessage> DeleteAsync(string uri, string token = null, IDictionary<string, string> headers = null);

        // POST TRESULT OVERLOAD
        Task<TResult> PostAsync<TResult, TRequest>(string uri, TRequest data, string apiToken = null, IDictionary<string, string> headers = null);

        // POST HTTPRESPONSEMESSAGE OVERLOAD
        Task<HttpResponseMessage> PostAsync<TRequest>(string uri, TRequest data, string apiToken = null, IDictionary<string, string> headers = null);

        // PUT TRESULT OVERLOAD
        Task<TResult> PutAsyncDelegate<TResult, TRequest>(string uri, TRequest data, string token = null, IDictionary<string, string> headers = null, System.Func<Task<string>> authorizationHandler = null);

        /// <summary>
        /// Matches PutAsyncDelegate without the authorization function.
        /// </summary>
        Task<TResult> PutAsync<TResult, TRequest>(string uri, TRequest data, string token = null, IDictionary<string, string> headers = null);

        // PUT HTTPRESPONSEMESSAGE
        Task<HttpResponseMessage> PutAsync<TRequest>(string uri, TRequest data, string token = null, IDictionary<string, string> headers = null);
    }
}
