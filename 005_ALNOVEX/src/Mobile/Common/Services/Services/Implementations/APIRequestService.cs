/*
 * Sends JSON requests over one shared HttpClient and turns the replies into typed objects. The
 * public Get, Post, Put and Delete methods serialize any body to JSON and pass it to the private
 * SendAsync. SendAsync builds the request, adds the Accept header, the caller's headers and an
 * optional bearer token, sends it, and throws HttpRequestExceptionEx on a non-success status. The
 * typed overloads then pass the response through SerializeResponse, which reads the body and
 * deserializes it with this service's settings. The Delegate variants retry once with a new token
 * after a 401. PostAuthenticateAsync uses its own request path.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using ALNOVEX.Mobile.Common.Services.CustomExceptions;
using ALNOVEX.Mobile.Common.Services.Models;
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using Xamarin.Forms.Internals;

namespace ALNOVEX.Mobile.Common.Services.Services.Implementations
{
    public class APIRequestService : IAPIRequestService, IDisposable
    {
        /// <summary>
        /// Used only as the Accept value in PostAuthenticateAsync. Every request body is sent as
        /// JSON.
        /// </summary>
        const string _mediatype_applicationForm = "application/x-www-form-urlencoded";
        const string _mediatype_applicationJson = "application/json";
        /// <summary>
        /// Shared by every call and disposed in Dispose, so any call made after disposal fails.
        /// </summary>
        readonly HttpClient _httpClient;
        /// <summary>
        /// These settings apply only when replies are read. Request bodies go through JsonConvert's
        /// defaults, so outgoing property names keep their C# casing and nulls are written.
        /// </summary>
        readonly JsonSerializerSettings _serializerSettings;

        public APIRequestService() : this(new HttpClient())
        {

        }

        public APIRequestService(HttpClient httpClient)
        {
            _httpClient = httpClient;
            // Camel-case names map JSON keys such as "userName" onto UserName. Dates are converted
            // to UTC, and JSON nulls are skipped, so those properties keep their defaults.
            _serializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc,
                NullValueHandling = NullValueHandling.Ignore
            };
            // Lets enum properties be read from their names in the JSON text.
            _serializerSettings.Converters.Add(new StringEnumConverter());
        }

        /// <summary>
        /// Skips SendAsync, so no bearer token or extra headers are added. The uri must be
        /// absolute, or the Uri constructor throws UriFormatException before anything is sent.
        /// </summary>
        public async Task<TResult> PostAuthenticateAsync<TResult>(string uri, string token, string authProvider)
        {
            var authRequest = new AuthRequest()
            {
                oauth_token = token,
                provider = authProvider
            };

            var request = new HttpRequestMessage()
            {
                RequestUri = new Uri(uri, UriKind.Absolute),
                Method = HttpMethod.Post,
                Content = new StringContent(JsonConvert.SerializeObject(authRequest), Encoding.UTF8, _mediatype_applicationJson)
            };
            // Whatever this Accept value asks for, SerializeResponse still parses the reply as
            // JSON.
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(_mediatype_applicationForm));

            HttpResponseMessage response = await _httpClient.SendAsync(request);

            return await SerializeResponse<TResult>(response);
        }

        /// <summary>
        /// Reads the error body as text so the exception carries both the status code and the
        /// server's message. A success status passes through untouched.
        /// </summary>
        async Task ValidateResponse(HttpResponseMessage responseMessage)
        {
            if (!responseMessage.IsSuccessStatusCode)
            {
                var contentError = await responseMessage.Content.ReadAsStringAsync();
                throw new HttpRequestExceptionEx(responseMessage, responseMessage.StatusCode, contentError);
            }
        }

        /// <summary>
        /// Validates before reading, so an error body is never deserialized into TResponse. On the
        /// SendAsync path the response was already validated, so this check runs again and passes.
        /// </summary>
        async Task<TResponse> SerializeResponse<TResponse>(HttpResponseMessage responseMessage)
        {
            await ValidateResponse(responseMessage);

            var serializedResult = await responseMessage.Content.ReadAsStringAsync();

            return JsonConvert.DeserializeObject<TResponse>(serializedResult, _serializerSettings);
        }

        /// <summary>
        /// Typed overload: the raw send validates the reply, then the body is deserialized into
        /// TResult.
        /// </summary>
        async Task<TResult> SendAsync<TResult>(string uri, HttpMethod method, string apiToken = null, IDictionary<string, string> headers = null, StringContent content = null)
        {
            var response = await this.SendAsync(uri, method, apiToken, headers, content);

            return await SerializeResponse<TResult>(response);
        }

        /// <summary>
        /// Every verb except PostAuthenticateAsync ends up here. The request is built, sent and
        /// checked for success before the response is returned.
        /// </summary>
        async Task<HttpResponseMessage> SendAsync(string uri, HttpMethod method, string apiToken = null, IDictionary<string, string> headers = null, StringContent content = null) 
        {           
            #region Http Method
            
            var request = new HttpRequestMessage()
            {
                RequestUri = new Uri(uri, UriKind.Absolute),
                Method = method,
            };

            #endregion

            #region Http Headers

            // Every request here asks for JSON.
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(_mediatype_applicationJson));

            if (headers != null && headers.Count > 0)
            {
                // Each caller header is added to the request headers. Headers.Add rejects content
                // headers such as Content-Type, which the StringContent supplies instead.
                headers.ForEach(header => request.Headers.Add(header.Key, header.Value));
            }

            // A null or empty token sends no Authorization header at all.
            if (!String.IsNullOrEmpty(apiToken))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", apiToken);
            }

            #endregion

            #region Http Content

            if (content != null)
            {
                request.Content = content;
            }

            #endregion

            // No cancellation token is passed, so the only time limit is the client's Timeout.
            var response = await _httpClient.SendAsync(request);

            // Callers of the raw-response overloads also get an exception on failure, never a
            // failed HttpResponseMessage.
            await ValidateResponse(response);

            return response;
        }

        public async Task<TResult> GetAsync<TResult>(string uri, string apiToken = null, IDictionary<string, string> headers = null)
        {
            return await SendAsync<TResult>(uri, HttpMethod.Get, apiToken, headers);
        }

        /// <summary>
        /// Retries once with a new token, and only when the first send fails with 401
        /// Unauthorized; any other exception goes straight to the caller. A second failure is not
        /// caught.
        /// </summary>
        public async Task<TResult> GetAsyncDelegate<TResult>(string uri, string apiToken = null, IDictionary<string, string> headers = null, Func<Task<string>> authorizationHandler = null)
        {
            try
            {
                return await SendAsync<TResult>(uri, HttpMethod.Get, apiToken, headers);
            }
            catch (HttpRequestExceptionEx ex) when (ex.HttpStatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                if (authorizationHandler != null)
                {
                    // If the handler throws, that exception reaches the caller in place of the
                    // original 401.
                    var t_apiToken = await authorizationHandler();

                    // The new token replaces apiToken only for this retry. The caller's value is
                    // not changed.
                    return await SendAsync<TResult>(uri, HttpMethod.Get, t_apiToken, headers);
                }
                else
                {
                    throw;
                }
            }
        }

        public async Task<HttpResponseMessage> GetAsync(string uri, string apiToken = null, IDictionary<string, string> headers = null)
        {
            return await SendAsync(uri, HttpMethod.Get, apiToken, headers);
        }

        public async Task<TResult> PostAsync<TResult, TRequest>(string uri, TRequest data, string apiToken = null, IDictionary<string, string> headers = null)
        {
            // The data is serialized with default JSON settings, not _serializerSettings.
            var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.Default, _mediatype_applicationJson);

            return await SendAsync<TResult>(uri, HttpMethod.Post, apiToken, headers, content);
        }

        /// <summary>
        /// Returns the validated response without reading it, so the caller reads the content and
        /// is responsible for disposing it.
        /// </summary>
        public async Task<HttpResponseMessage> PostAsync<TRequest>(string uri, TRequest data, string apiToken = null, IDictionary<string, string> headers = null)
        {
            var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.Default, _mediatype_applicationJson);

            return await SendAsync(uri, HttpMethod.Post, apiToken, headers, content);
        }

        public async Task<TResult> PutAsync<TResult, TRequest>(string uri, TRequest data, string token = null, IDictionary<string, string> headers = null)
        {
            var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.Default, _mediatype_applicationJson);

            return await SendAsync<TResult>(uri, HttpMethod.Put, token, headers, content);
        }

        /// <summary>
        /// Applies the same 401-only single retry as GetAsyncDelegate. The body is built once
        /// before the try, and the same content object is passed to both sends.
        /// </summary>
        public async Task<TResult> PutAsyncDelegate<TResult, TRequest>(string uri, TRequest data, string token = null, IDictionary<string, string> headers = null, Func<Task<string>> authorizationHandler = null)
        {
            var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.Default, _mediatype_applicationJson);

            try
            {
                return await SendAsync<TResult>(uri, HttpMethod.Put, token, headers, content);
            }
            catch (HttpRequestExceptionEx ex) when (ex.HttpStatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                if (authorizationHandler != null)
                {
                    var t_apiToken = await authorizationHandler();

                    return await SendAsync<TResult>(uri, HttpMethod.Put, t_apiToken, headers, content);
                }
                else
                {
                    throw;
                }
            }
        }

        public async Task<HttpResponseMessage> PutAsync<TRequest>(string uri, TRequest data, string token = null, IDictionary<string, string> headers = null)
        {
            var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.Default, _mediatype_applicationJson);

            return await SendAsync(uri, HttpMethod.Put, token, headers, content);
        }

        /// <summary>
        /// Raw-response delete. Like every path through SendAsync, it throws on a non-success
        /// status.
        /// </summary>
        public async Task<HttpResponseMessage> DeleteAsync(string uri, string token = null, IDictionary<string, string> headers = null)
        {
            return await SendAsync(uri, HttpMethod.Delete, token, headers);
        }

        public async Task<TResult> DeleteAsync<TResult>(string uri, string token = null, IDictionary<string, string> headers = null)
        {
            return await SendAsync<TResult>(uri, HttpMethod.Delete, token, headers);
        }

        /// <summary>
        /// Disposes the client even when the caller supplied it, so a client shared with other code
        /// becomes unusable.
        /// </summary>
        public void Dispose()
        {
            _httpClient.Dispose();
        }

    }
}
